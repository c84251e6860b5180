// Stand-in for DevExpress.Web (not served): the plain editors that the week view uses.
using System;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
  public class ASPxLabel : Label
  {
  }

  public class ASPxButton : Button
  {
  }

  public class ASPxDateEdit : TextBox
  {
    public DateTime Date
    {
      get { return DateTime.Parse(Text, CultureInfo.InvariantCulture); }
      set { Text = value.ToString("yyyy-MM-dd"); }
    }
  }

  // a container whose template holds the drop-down's content
  public class ASPxDropDownEdit : WebControl
  {
    [PersistenceMode(PersistenceMode.InnerProperty)]
    public ITemplate DropDownWindowTemplate { get; set; }

    protected override void OnInit(EventArgs e)
    {
      DropDownWindowTemplate.InstantiateIn(this);
      base.OnInit(e);
    }
  }
}
