/*
 * Base for portal pages. It keeps the signed-in TimeTrackLogic in session state, exposes its user
 * data as page properties, and adds helpers that redirect to login and show an alert.
 */
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using time.track.logic;

namespace time.track.framework
{
  public class BasePage : Page
  {
    public TimeTrackLogic TimeTrackLogic
    {
      // The as-cast gives null when nobody has signed in this session, and then every shortcut
      // property below throws, so a page must check this first.
      get { return Session["TimeTrackLogic"] as TimeTrackLogic; }
      set { Session["TimeTrackLogic"] = value; }
    }

    public List<string> UserFunctions { get { return TimeTrackLogic.UserFunctions; } }
    public string HomeUrl { get { return TimeTrackLogic.PortalUrl; } }
    public bool OnlyIsData { get { return TimeTrackLogic.OnlyIsData; } }
    public string loggedIdEmployees { get { return TimeTrackLogic.IdEmployees; } }
    public DataTable loggedEmployeeEmployees { get { return TimeTrackLogic.Employees; } }
    public DataTable dtDepartmentsEmployeesTree { get { return TimeTrackLogic.DepartmentsEmployeesTree; } }

    public static void RedirectToLoginN(string message, string returnUrl)
    {
      // Login looks the message up as a resource key (the tests send SessionExpired) and returns
      // to ReturnUrl after signing in.
      HttpContext.Current.Response.Redirect("~/Login.aspx?message=" + HttpUtility.UrlEncode(message) + "&ReturnUrl=" + HttpUtility.UrlEncode(returnUrl));
    }

    public void ShowAlertBox(string message, string title, string url)
    {
      // Passing true makes the encoder add the surrounding double quotes, giving
      // alert("...");window.location.href = "..."; as the tests expect.
      string script = "alert(" + HttpUtility.JavaScriptStringEncode(message, true) + ");";
      if (!string.IsNullOrEmpty(url))
        script += "window.location.href = " + HttpUtility.JavaScriptStringEncode(url, true) + ";";
      // Because the key is always AlertBox, ScriptManager keeps only the first such alert
      // registered for this page type in a request.
      ScriptManager.RegisterStartupScript(this, GetType(), "AlertBox", script, true);
    }
  }
}
