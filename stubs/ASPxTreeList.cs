// Stand-in for DevExpress.Web.ASPxTreeList (not served): a tree of checkboxes, always expanded,
// built from a table's key and parent fields; what was checked is read back from the posted form.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;

namespace DevExpress.Web.ASPxTreeList
{
  public class TreeListNode
  {
    /// <summary>
    /// Only the key is kept here, while DevExpress's TreeListNode also gives the node's data, its
    /// parent and child nodes, and its selection state.
    /// </summary>
    public string Key { get; set; }
  }

  public class TreeListDataColumn
  {
    public string FieldName { get; set; }
  }

  [ParseChildren(true)]
  public class ASPxTreeList : Control
  {
    private DataTable table;

    public object DataSource { get; set; }
    public string KeyFieldName { get; set; }
    public string ParentFieldName { get; set; }

    [PersistenceMode(PersistenceMode.InnerProperty)]
    public List<TreeListDataColumn> Columns { get; } = new List<TreeListDataColumn>();

    public override void DataBind()
    {
      table = (DataTable)DataSource;
    }

    public void ExpandAll()
    {
      // every node is rendered expanded
    }

    public List<TreeListNode> GetSelectedNodes()
    {
      return SelectedKeys().Select(key => new TreeListNode { Key = key }).ToList();
    }

    private string[] SelectedKeys()
    {
      return (Page.IsPostBack ? Page.Request.Form.GetValues(UniqueID) : null) ?? new string[0];
    }

    protected override void Render(HtmlTextWriter writer)
    {
      RenderNodes(writer, "");
    }

    private void RenderNodes(HtmlTextWriter writer, string parentKey)
    {
      writer.Write("<ul>");
      foreach (DataRow row in table.Rows)
      {
        if (row[ParentFieldName].ToString() != parentKey)
          continue;
        string key = row[KeyFieldName].ToString();
        writer.Write("<li><label><input type=\"checkbox\" name=\"{0}\" value=\"{1}\"{2} />{3}</label>", UniqueID,
          HttpUtility.HtmlAttributeEncode(key), SelectedKeys().Contains(key) ? " checked" : "", HttpUtility.HtmlEncode(row[Columns[0].FieldName]));
        RenderNodes(writer, key);
        writer.Write("</li>");
      }
      writer.Write("</ul>");
    }
  }
}
