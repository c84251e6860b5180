// Stand-in for DevExpress.Web's ASPxGridView (not served): a table of the bound rows, one cell a column;
// a column with a DataItemTemplate gets it instantiated and bound in its cell, so that its buttons post back.
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
  public enum GridViewRowType
  {
    Header,
    Data,
    Group
  }

  public class GridViewDataColumn
  {
    public string FieldName { get; set; }
    public string Caption { get; set; }

    [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridViewDataItemTemplateContainer))]
    public ITemplate DataItemTemplate { get; set; }
  }

  public class GridViewColumnCollection : List<GridViewDataColumn>
  {
    public GridViewDataColumn this[string name]
    {
      get { return Find(column => column.FieldName == name); }
    }
  }

  public class GridViewDataItemTemplateContainer : TableCell, IDataItemContainer, INamingContainer
  {
    public object DataItem { get; set; }
    public int DataItemIndex { get; set; }
    public int DisplayIndex { get { return DataItemIndex; } }
  }

  public class ASPxGridViewTableRowEventArgs : EventArgs
  {
    private readonly DataRowView row;

    public ASPxGridViewTableRowEventArgs(int visibleIndex, DataRowView row)
    {
      VisibleIndex = visibleIndex;
      this.row = row;
    }

    public int VisibleIndex { get; private set; }
    /// <summary>
    /// RowType is fixed at Data here, and DataBind raises HtmlRowPrepared only for data rows,
    /// whereas DevExpress's grid raises it for header and other row kinds too, with RowType telling
    /// them apart.
    /// </summary>
    public GridViewRowType RowType { get { return GridViewRowType.Data; } }

    public object GetValue(string fieldName)
    {
      return row[fieldName];
    }
  }

  public class ASPxGridView : WebControl, INamingContainer
  {
    private Table table;

    public string KeyFieldName { get; set; }
    public object DataSource { get; set; }
    internal DataView Rows { get; private set; }

    [PersistenceMode(PersistenceMode.InnerProperty)]
    public GridViewColumnCollection Columns { get; } = new GridViewColumnCollection();

    public event EventHandler<ASPxGridViewTableRowEventArgs> HtmlRowPrepared;

    public override void DataBind()
    {
      Controls.Clear();
      table = new Table();
      Controls.Add(table);
      TableRow header = new TableRow();
      table.Rows.Add(header);
      foreach (GridViewDataColumn column in Columns)
        header.Cells.Add(new TableHeaderCell { Text = HttpUtility.HtmlEncode(column.Caption) });

      Rows = ((DataTable)DataSource).DefaultView;
      for (int i = 0; i < Rows.Count; i++)
      {
        TableRow row = new TableRow();
        table.Rows.Add(row);
        for (int c = 0; c < Columns.Count; c++)
        {
          GridViewDataItemTemplateContainer cell = new GridViewDataItemTemplateContainer { ID = "r" + i + "c" + c, DataItem = Rows[i], DataItemIndex = i };
          row.Cells.Add(cell);
          if (Columns[c].DataItemTemplate == null)
            cell.Text = HttpUtility.HtmlEncode(Rows[i][Columns[c].FieldName]);
          else
          {
            Columns[c].DataItemTemplate.InstantiateIn(cell);
            cell.DataBind();
          }
        }
        if (HtmlRowPrepared != null)
          HtmlRowPrepared(this, new ASPxGridViewTableRowEventArgs(i, Rows[i]));
      }
    }

    public Control FindRowCellTemplateControl(int visibleIndex, GridViewDataColumn column, string id)
    {
      TableRow row = table.Rows[visibleIndex + 1];
      for (int c = 0; c < Columns.Count; c++)
      {
        Control control = column == null || column == Columns[c] ? row.Cells[c].FindControl(id) : null;
        if (control != null)
          return control;
      }
      return null;
    }
  }
}
