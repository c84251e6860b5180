/*
 * Test fixture that copies the web site to a temporary folder with a fresh SQLite database built
 * from the schema and the tests' data, starts it on port 8190, and waits up to about a minute for
 * the login page to answer; Dispose stops it. xUnit shares one Portal across the portal
 * collection, so those tests run against one server, and data changed by one test is seen by the
 * others. Browser drives the pages as a cookie-keeping HTTP client that posts back a page's form
 * fields as a browser would.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

// Starts the portal with the README's start command on its own port, over a copy of the web root with the tests' own data.
public class Portal : IDisposable
{
    public const string Url = "http://127.0.0.1:8190/";
    /// <summary>
    /// Two levels above the test binaries is taken as the repository root; every command runs
    /// there, so relative paths such as Web/src and Data/schema.sql resolve against it.
    /// </summary>
    public static readonly string Repo = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../.."));
    public static readonly string WebRoot = Path.Combine(Path.GetTempPath(), "timetrack-tests");

    public Portal()
    {
        // The old copy is removed first, and App_Data and Downloads are dropped from the new one,
        // so the database holds only schema and test rows and no earlier export files remain.
        Run("sh", "-c \"rm -rf " + WebRoot + " && cp -r Web/src " + WebRoot + " && rm -rf " + WebRoot + "/App_Data " + WebRoot + "/Downloads && mkdir "
            + WebRoot + "/App_Data && cat Data/schema.sql tests/data.sql | sqlite3 " + WebRoot + "/App_Data/portal.db\"");
        Run("sh", "start.sh 8190 " + WebRoot);
        // Get sets Status to 0 while the connection is refused. After 60 tries the loop stops
        // without failing, and the tests then fail on their own requests.
        for (int i = 0; i < 60 && new Browser().Get("Login.aspx").Status != HttpStatusCode.OK; i++)
            Thread.Sleep(1000);
    }

    public static string Run(string file, string arguments)
    {
        // Only standard output is redirected; it is read to the end before WaitForExit so that a
        // full output pipe cannot block the child.
        ProcessStartInfo start = new ProcessStartInfo(file, arguments) { WorkingDirectory = Repo, UseShellExecute = false, RedirectStandardOutput = true };
        using (Process process = Process.Start(start))
        {
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output.Trim();
        }
    }

    public static string Sql(string sql)
    {
        // Returns sqlite3's trimmed text, so a single value comes back as a string such as "1".
        return Run("sqlite3", WebRoot + "/App_Data/portal.db \"" + sql + "\"");
    }

    public void Dispose()
    {
        Run("sh", "start.sh stop 8190");
    }
}

/// <summary>
/// Ties the Portal fixture to the name that test classes give in their Collection attribute.
/// </summary>
[CollectionDefinition("portal")]
public class PortalCollection : ICollectionFixture<Portal>
{
}

// a browser's side of a Web Forms page: posts back the page's form as the browser would
public class Browser
{
    /// <summary>
    /// The cookie container keeps the ASP.NET session cookie, so a sign-in lasts for this Browser,
    /// and each new Browser starts with no session.
    /// </summary>
    private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(Portal.Url) };

    public string Path { get; private set; }
    public string Html { get; private set; }
    public byte[] Body { get; private set; }
    public HttpStatusCode Status { get; private set; }

    public Browser Get(string path)
    {
        try
        {
            // .Result wraps a failed request in AggregateException; in that case Status becomes 0
            // and Path, Html and Body keep the previous page.
            return Read(client.GetAsync(path).Result);
        }
        catch (AggregateException)
        {
            Status = 0;
            return this;
        }
    }

    // the form's fields as they stand, with these names set (name, value, name, value...)
    public Browser Post(params string[] set)
    {
        // Fields named in set go first and override the page's own values; a submit or image
        // button is sent only when set names it, which is how a test chooses the clicked button.
        List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        for (int i = 0; i < set.Length; i += 2)
            fields.Add(new KeyValuePair<string, string>(set[i], set[i + 1]));
        foreach (Match input in Regex.Matches(Html, "<input[^>]*>"))
        {
            string name = Attribute(input.Value, "name"), type = Attribute(input.Value, "type");
            // Checkboxes count only when rendered as checked, as a browser sends them.
            bool sent = type == "hidden" || type == "text" || type == "password" || type == "checkbox" && input.Value.Contains(" checked");
            if (sent && !set.Contains(name))
                fields.Add(new KeyValuePair<string, string>(name, WebUtility.HtmlDecode(Attribute(input.Value, "value"))));
        }
        // The action is HTML-decoded because ASP.NET renders it with entities such as &amp;.
        string action = WebUtility.HtmlDecode(Attribute(Regex.Match(Html, "<form[^>]*>").Value, "action"));
        return Read(client.PostAsync(action, new FormUrlEncodedContent(fields)).Result);
    }

    public Browser SignIn(string user, string password)
    {
        return Get("Login.aspx?ReturnUrl=%2fTaskManagingMovementsWeekView.aspx").Post("txtUserName", user, "txtPassword", password, "ButtonSignIn", "Sign in");
    }

    public Browser Consult(params string[] employees)
    {
        // A fixed mid-week date, which the tests expect to resolve to its Monday-to-Sunday week.
        // Each employee adds one TreeDeps value, as several checked boxes of one name post.
        List<string> set = new List<string> { "ASPxDateEditWeek", "2026-12-09", "ASPxButton2", "Consult" };
        foreach (string employee in employees)
            set.AddRange(new[] { "TreeDeps", employee });
        return Post(set.ToArray());
    }

    public string Cell(int row, int column)
    {
        // Grid cells carry ids of the form r{row}c{column}, prefixed with the grid's id, and the
        // lazy match stops at the cell's first closing td.
        return Regex.Match(Html, "id=\"ASPxGridView1_r" + row + "c" + column + "\">(.*?)</td>", RegexOptions.Singleline).Groups[1].Value;
    }

    private Browser Read(HttpResponseMessage response)
    {
        Status = response.StatusCode;
        Path = response.RequestMessage.RequestUri.PathAndQuery;
        Body = response.Content.ReadAsByteArrayAsync().Result;
        // Html is replaced only by HTML responses, so after a file download Html still holds the
        // last page and Body holds the file.
        Html = response.Content.Headers.ContentType?.MediaType == "text/html" ? System.Text.Encoding.UTF8.GetString(Body) : Html;
        return this;
    }

    private static string Attribute(string tag, string name)
    {
        // The attribute must follow a space and be double-quoted; when it is absent the result is
        // an empty string.
        return Regex.Match(tag, " " + name + "=\"([^\"]*)\"").Groups[1].Value;
    }
}
