// Stand-in for DevExpress.Web's ASPxGridViewExporter (not served): writes the named grid's header and rows
// to the response as .xlsx through ClosedXML, each cell styled as its RenderBrick handlers leave it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Web.UI;
using ClosedXML.Excel;

namespace DevExpress.Web
{
  public class BrickStyle
  {
    public Color BackColor { get; set; }
    public Color ForeColor { get; set; }
    public Font Font { get; set; }
  }

  public class ASPxGridViewExportRenderingEventArgs : EventArgs
  {
    public GridViewRowType RowType { get; set; }
    public BrickStyle BrickStyle { get; set; }
  }

  public class ASPxGridViewExporter : Control
  {
    public string GridViewID { get; set; }

    public event EventHandler<ASPxGridViewExportRenderingEventArgs> RenderBrick;

    public void WriteXlsxToResponse()
    {
      ASPxGridView grid = (ASPxGridView)NamingContainer.FindControl(GridViewID);
      List<GridViewDataColumn> columns = grid.Columns.FindAll(column => column.DataItemTemplate == null);
      using (XLWorkbook wb = new XLWorkbook())
      using (MemoryStream stream = new MemoryStream())
      {
        IXLWorksheet sheet = wb.Worksheets.Add(grid.ID);
        for (int c = 0; c < columns.Count; c++)
        {
          WriteCell(sheet.Cell(1, c + 1), columns[c].Caption, GridViewRowType.Header);
          for (int i = 0; grid.Rows != null && i < grid.Rows.Count; i++)
            WriteCell(sheet.Cell(i + 2, c + 1), grid.Rows[i][columns[c].FieldName], GridViewRowType.Data);
        }
        wb.SaveAs(stream);
        Page.Response.Clear();
        Page.Response.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
        Page.Response.AddHeader("Content-Disposition", "attachment; filename=" + grid.ID + ".xlsx");
        Page.Response.BinaryWrite(stream.ToArray());
        Page.Response.End();
      }
    }

    private void WriteCell(IXLCell cell, object value, GridViewRowType rowType)
    {
      // Handlers get only the row type and a blank style here, while DevExpress's event arguments
      // also carry the cell's column, value and text.
      ASPxGridViewExportRenderingEventArgs e = new ASPxGridViewExportRenderingEventArgs { RowType = rowType, BrickStyle = new BrickStyle() };
      if (RenderBrick != null)
        RenderBrick(this, e);
      cell.Value = Convert.ToString(value);
      if (!e.BrickStyle.BackColor.IsEmpty)
        cell.Style.Fill.BackgroundColor = XLColor.FromArgb(e.BrickStyle.BackColor.ToArgb());
      if (!e.BrickStyle.ForeColor.IsEmpty)
        cell.Style.Font.FontColor = XLColor.FromArgb(e.BrickStyle.ForeColor.ToArgb());
      if (e.BrickStyle.Font != null)
      {
        cell.Style.Font.FontName = e.BrickStyle.Font.OriginalFontName ?? e.BrickStyle.Font.Name;
        cell.Style.Font.FontSize = e.BrickStyle.Font.Size;
      }
    }
  }
}
