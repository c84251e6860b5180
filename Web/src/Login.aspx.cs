/*
 * Sign-in page. It sets localized placeholders on every load, shows a message named by the query
 * string, and after a successful sign-in stores the TimeTrackLogic in session and redirects.
 */
using System;
using System.Web.UI.WebControls;
using time.track.framework;
using time.track.logic;
using time.track.logic.Resources.Localization;

// the sign-in page: the portal's start
public class Login : BasePage
{
    protected Label lblMessage;
    protected TextBox txtUserName;
    protected TextBox txtPassword;
    protected Button ButtonSignIn;

    protected override void OnInit(EventArgs e)
    {
        // Page_Load is wired here by hand, so it runs on each request, postbacks included.
        this.Load += new EventHandler(this.Page_Load);
        base.OnInit(e);
    }

    private void Page_Load(object sender, EventArgs e)
    {
        txtUserName.Attributes["placeholder"] = Resx.UserName;
        txtPassword.Attributes["placeholder"] = Resx.Password;
        ButtonSignIn.Text = Resx.SignIn;
        // The message parameter is a resource key; a key with no resource makes GetString return
        // null and leaves the label empty.
        if (!IsPostBack && Request["message"] != null)
            lblMessage.Text = Resx.ResourceManager.GetString(Request["message"]);
    }

    protected void ButtonSignIn_Click(object sender, EventArgs e)
    {
        TimeTrackLogic logic = new TimeTrackLogic();
        // The portal URL is scheme, host and port plus the application root, and later pages use
        // it as HomeUrl.
        if (!logic.SignIn(txtUserName.Text, txtPassword.Text, Request.Url.GetLeftPart(UriPartial.Authority) + ResolveUrl("~/")))
        {
            lblMessage.Text = Resx.WrongUserOrPassword;
            return;
        }
        // The session gets the object only after a successful sign-in, so a failed attempt leaves
        // any earlier session value in place.
        TimeTrackLogic = logic;
        // Without a ReturnUrl the user lands on the week view.
        Response.Redirect(Request["ReturnUrl"] ?? "~/TaskManagingMovementsWeekView.aspx");
    }
}
