// Stand-in for JM.Web.Controls (not served): the export button that hands its click to a grid exporter.
using System;
using System.Web.UI.WebControls;
using DevExpress.Web;

namespace JM.Web.Controls
{
  public class Export : Button
  {
    public string ExporterID { get; set; }

    protected override void OnClick(EventArgs e)
    {
      base.OnClick(e);
      ((ASPxGridViewExporter)NamingContainer.FindControl(ExporterID)).WriteXlsxToResponse();
    }
  }
}
