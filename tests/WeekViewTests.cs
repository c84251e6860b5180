/*
 * End-to-end checks of sign-in, access rules, the week grid, validation and both Excel exports,
 * run against the shared portal and its fixed test rows. Each test opens its own Browser session.
 * Grid cells are read by row and column index from the rendered ids. The validation test writes to
 * the database and checks the stored value through Portal.Sql.
 */
using System.IO;
using System.Text.RegularExpressions;
using ClosedXML.Excel;
using Xunit;

[Collection("portal")]
public class WeekViewTests
{
    // columns of the grid: 0 number, 1 name, then date, movements, hours, tasks for each day from Monday, 30 Validate
    private const int MondayMovements = 3, MondayHours = 4, MondayTasks = 5, Validate = 30;

    [Fact]
    public void SignInOpensTheWeekView()
    {
        // A new Browser has no session, so the page sends it to Login with the SessionExpired key,
        // which Login turns into the text checked next.
        Browser browser = new Browser().Get("TaskManagingMovementsWeekView.aspx");
        Assert.Equal("/Login.aspx?message=SessionExpired&ReturnUrl=%2fTaskManagingMovementsWeekView.aspx", browser.Path);
        Assert.Contains("Your session has expired", browser.Html);

        // Post re-sends the login form now shown, with the wrong password.
        browser.Post("txtUserName", "admin", "txtPassword", "wrong", "ButtonSignIn", "Sign in");
        Assert.StartsWith("/Login.aspx", browser.Path);
        Assert.Contains("Wrong user name or password.", browser.Html);

        browser.Post("txtUserName", "admin", "txtPassword", "admin", "ButtonSignIn", "Sign in");
        Assert.Equal("/TaskManagingMovementsWeekView.aspx", browser.Path);
        // A checkbox for E1 shows that the department and employee tree was rendered.
        Assert.Contains("name=\"TreeDeps\" value=\"E1\"", browser.Html);
    }

    [Fact]
    public void AUserWithoutThePageFunctionIsSentHome()
    {
        // The URL in the alert is the portal URL that SignIn stored from the request.
        Browser browser = new Browser().SignIn("nofunction", "x");
        Assert.Contains("alert(\"You are not allowed to access this page.\");window.location.href = \"http://127.0.0.1:8190/\";", browser.Html);
    }

    [Fact]
    public void AUserWithOnlyHisOwnDataSeesNoSelectorAndHisOwnRow()
    {
        Browser browser = new Browser().SignIn("ana", "x");
        // An onlyIsData user gets no tree, and a consult with no employees posted still returns
        // her row alone.
        Assert.DoesNotContain("TreeDeps", browser.Html);
        browser.Consult();
        Assert.Equal("Ana", browser.Cell(0, 1));
        Assert.Equal("", browser.Cell(1, 1));
    }

    [Fact]
    public void ConsultGivesOneRowPerEmployeeFromMondayToSunday()
    {
        Browser browser = new Browser().SignIn("admin", "admin").Consult();
        // Without any TreeDeps values the page refuses to consult.
        Assert.Contains("You must select at least one employee.", browser.Html);

        browser.Consult("E1", "E2");
        Assert.Equal("2026-12-07", browser.Cell(0, 2));
        Assert.Equal("08:00; 17:00; ", browser.Cell(0, MondayMovements));
        Assert.Equal("Assembly | Packing", browser.Cell(0, MondayTasks));
        Assert.Equal("08:00; 17:00 (P); ", browser.Cell(0, MondayMovements + 8));
        Assert.Equal("2026-12-13", browser.Cell(0, 26));
        Assert.Equal("Bruno", browser.Cell(1, 1));
        Assert.Equal("09:00; 12:00; 13:00; 18:00; ", browser.Cell(1, MondayMovements));
        // Bruno's pairs 09:00–12:00 and 13:00–18:00 give 3 + 5 = 8 hours.
        Assert.Equal("08:00", browser.Cell(1, MondayHours));
    }

    [Fact]
    public void TheLunchRuleTakesTheScheduleBreakOff()
    {
        // The offsets below read Monday, Tuesday, Wednesday and Thursday in turn.
        Browser browser = new Browser().SignIn("admin", "admin").Consult("E1");
        Assert.Equal("08:00", browser.Cell(0, MondayHours));      // 08:00-17:00 less the 12:00-13:00 break
        Assert.Equal("04:00", browser.Cell(0, MondayHours + 4));  // under notDiscountBreakIfWorkLessThan: kept
        Assert.Equal("08:30", browser.Cell(0, MondayHours + 8));  // isento: its isentoBreakTime
        Assert.Equal("09:00", browser.Cell(0, MondayHours + 12)); // no schedule that day
    }

    [Fact]
    public void AWeekIsValidatedForExportAndTakenBack()
    {
        Browser browser = new Browser().SignIn("admin", "admin").Consult("E1", "E2");
        // An image button posts as its name plus .x and .y coordinates; the name follows the grid
        // cell for row 0 and column 30.
        browser.Post("ASPxGridView1$r0c30$ButtonAprovar.x", "1", "ASPxGridView1$r0c30$ButtonAprovar.y", "1");
        Assert.Contains("alt=\"Approved\"", browser.Cell(0, Validate));
        Assert.Contains("ButtonRecusar", browser.Cell(0, Validate));
        Assert.Contains("alt=\"Not approved\"", browser.Cell(1, Validate));
        Assert.Equal("1", Portal.Sql("SELECT validatedForExport FROM WorkResume WHERE idWorkResume = 'W1'"));

        // E1 is consulted alone, so row 0 is again E1's resume, this time refused.
        browser.Consult("E1").Post("ASPxGridView1$r0c30$ButtonRecusar.x", "1", "ASPxGridView1$r0c30$ButtonRecusar.y", "1");
        Assert.Contains("alt=\"Not approved\"", browser.Cell(0, Validate));
        Assert.Contains("ButtonAprovar", browser.Cell(0, Validate));
        Assert.Equal("0", Portal.Sql("SELECT validatedForExport FROM WorkResume WHERE idWorkResume = 'W1'"));
    }

    [Fact]
    public void TheConsultedWeekIsExportedToExcel()
    {
        // Before any consult the export opens no window.
        Browser browser = new Browser().SignIn("admin", "admin").Post("ImageButtonXLS.x", "1", "ImageButtonXLS.y", "1");
        Assert.DoesNotContain("window.open", browser.Html);

        browser.Consult("E1", "E2").Post("ImageButtonXLS.x", "1", "ImageButtonXLS.y", "1");
        // This export saves a file under Downloads/Excel and opens it by script. A Browser without
        // a session fetches it, so the download needs no sign-in.
        string url = Regex.Match(browser.Html, "window.open\\('([^']*)'").Groups[1].Value;
        Assert.StartsWith(Portal.Url + "Downloads/Excel/Excel_", url);
        using (XLWorkbook wb = new XLWorkbook(new MemoryStream(new Browser().Get(url).Body)))
        {
            IXLWorksheet sheet = wb.Worksheet(1);
            Assert.Equal("Number", sheet.Cell(1, 1).GetString());
            Assert.Equal(1, sheet.Cell(2, 1).GetValue<int>());
            Assert.Equal("08:00; 17:00; ", sheet.Cell(2, 4).GetString());
            Assert.Equal("Bruno", sheet.Cell(3, 2).GetString());
        }
    }

    [Fact]
    public void TheGridExporterWritesTheGridStyledByRenderBrick()
    {
        // btnExport hands the click to the grid exporter, which writes the workbook straight into
        // the response, so Body holds the xlsx.
        Browser browser = new Browser().SignIn("admin", "admin").Consult("E1", "E2").Post("btnExport", "Export");
        using (XLWorkbook wb = new XLWorkbook(new MemoryStream(browser.Body)))
        {
            IXLWorksheet sheet = wb.Worksheet(1);
            Assert.Equal("Number", sheet.Cell(1, 1).GetString());
            Assert.Equal("Ana", sheet.Cell(2, 2).GetString());
            // The exporter skips template columns, so column 5 is Monday's hours, and row 3 is
            // Bruno's 08:00.
            Assert.Equal("08:00", sheet.Cell(3, 5).GetString());
            // The font and fill come from the page's RenderBrick handler.
            Assert.Equal("Arial", sheet.Cell(2, 2).Style.Font.FontName);
            Assert.Equal(7, sheet.Cell(2, 2).Style.Font.FontSize);
            Assert.Equal(XLColor.White, sheet.Cell(2, 2).Style.Fill.BackgroundColor);
        }
    }
}
