/*
 * Shows a Monday-to-Sunday report of each chosen employee's clock movements, worked hours and
 * tasks, lets a row's week be marked validated or refused for export, and writes the report to an
 * Excel file. Page_Load checks the session and the user's permission, rebinds the department tree
 * and reapplies captions on every request, then rebinds the grid from a DataTable kept in session.
 * The Consult button and both row commands call loadGrid, which rebuilds that session table from
 * movement, work-resume and employee data and binds it; HtmlRowPrepared then sets each row's icons
 * and buttons from validatedForExport. The XLS button reads the same session table, so it exports
 * only after a consult has filled it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using time.track.framework;
using DevExpress.Web.ASPxTreeList;
using time.track.logic;
using time.track.utils;
using DevExpress.Web;
using JM.Web.Controls;

public class TaskManagementMovementsWeekView : BasePage
{




    /// <summary>
    /// Localized words filled on every load by loadLanguageResources; with delete, yes and no they
    /// are public, so the page markup can read them.
    /// </summary>
    public string refuse;
    public string delete;
    public string yes;
    public string no;

    /// <summary>
    /// Tree of departments and employees. It sits inside the ddNodes template, so Page_Load finds
    /// it there by ID instead of relying on an auto-wired field.
    /// </summary>
    private ASPxTreeList TreeDeps;
    protected Label lblAccountType;
    protected TextBox txtLName;
    protected RequiredFieldValidator rqLName;
    protected TextBox txtAddress1;
    protected RequiredFieldValidator rqAddress;
    protected Panel MainPanel;
    protected Panel GridPanel;
    protected System.Web.UI.HtmlControls.HtmlInputHidden confirm_value;
    protected Image ImageTitle;
    protected Label Label28;
    protected UpdatePanel UpdatePanel1;
    protected DevExpress.Web.ASPxLabel ASPxLabelDepartamento;
    protected DevExpress.Web.ASPxDropDownEdit ddNodes;
    protected DevExpress.Web.ASPxLabel ASPxLabel3;
    protected DevExpress.Web.ASPxDateEdit ASPxDateEditWeek;
    protected DevExpress.Web.ASPxButton ASPxButton2;
    protected DevExpress.Web.ASPxGridView ASPxGridView1;
    protected DevExpress.Web.ASPxGridViewExporter gridExport;
    protected ImageButton ImageButtonXLS;

    protected Export btnExport;

    /// <summary>
    /// Report table kept in session so it survives postbacks and callbacks between the Consult
    /// click, the row commands and the Excel export. It is null until the first loadGrid in the
    /// session, and each loadGrid replaces it with a new table.
    /// </summary>
    private DataTable dtTaskManagementMovementsWeekView
    {
        get { return (DataTable)Session["dtTaskManagementMovementsWeekView"]; }
        set { Session.Add("dtTaskManagementMovementsWeekView", value); }
    }

    public new MasterPage Master
    {
        get { return base.Master; }
    }



    /// <summary>
    /// InitializeComponent runs before base.OnInit, so the Page_Load handler is attached before the
    /// Load event can fire.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        InitializeComponent();
        base.OnInit(e);
    }

    /// <summary>
    ///		Requerido por el Diseñador de Web Forms.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    private void InitializeComponent()
    {
        this.Load += new EventHandler(this.Page_Load);
    }


    private void Page_Load(object sender, System.EventArgs e)
    {
        // With no logic object in the session, the page was reached directly or the session
        // expired, so the user goes back to login and nothing below runs.
        if (TimeTrackLogic == null) ///Entrada directa por URL
        {
            BasePage.RedirectToLoginN("SessionExpired", Request.Url.LocalPath);
            return;
        }

        // The lookup happens once per request object; the field is null on each new request
        // because the page instance is rebuilt.
        if (TreeDeps == null)
        {
            TreeDeps = ddNodes.FindControl("TreeDeps") as ASPxTreeList;
        }
        // The tree is bound on every request, postbacks included, so that GetSelectedNodes in
        // loadGrid sees the nodes and their selection state.
        TreeDeps.DataSource = dtDepartmentsEmployeesTree;
        TreeDeps.DataBind();


        // Captions are set before the permission check, so even a rejected user's page has its
        // grid columns captioned.
        loadLanguageResources();

        // Users without this report's function get a warning that sends them to the home page, and
        // the first-load setup and grid binding are skipped.
        if (!UserFunctions.Contains(Oids.oidFunctionstimetrackPortalTaskManagementReportMovementsWeekView))
        {
            ShowAlertBox(time.track.logic.Resources.Localization.Resx.YouAreNotAllowedToAccessThisPage, "Warning", HomeUrl);
            return;
        }

        // Defaults apply only on the first GET: all branches open, and today's date, which
        // loadGrid later snaps back to its Monday.
        if (!IsCallback && !IsPostBack)
        {
            TreeDeps.ExpandAll();
            ASPxDateEditWeek.Date = DateTime.Now;

            // A user limited to their own data gets no department picker; loadGrid then reports
            // only the logged-in employee.
            if (this.OnlyIsData)
            {
                ddNodes.Visible = false;
                ASPxLabelDepartamento.Visible = false;
            }

        }
        // Rebinding from session on each request keeps the grid filled during paging, sorting and
        // row-command postbacks without querying again.
        if (dtTaskManagementMovementsWeekView != null)
        {
            ASPxGridView1.KeyFieldName = "idEmployees";
            ASPxGridView1.DataSource = dtTaskManagementMovementsWeekView;
            ASPxGridView1.DataBind();
        }
    }





    private void loadLanguageResources()
    {
        ASPxLabelDepartamento.Text = time.track.logic.Resources.Localization.Resx.Department;
        ASPxLabel3.Text = time.track.logic.Resources.Localization.Resx.Week;
        ASPxButton2.Text = time.track.logic.Resources.Localization.Resx.Consult;
        ASPxGridView1.Columns["number"].Caption = time.track.logic.Resources.Localization.Resx.Number;
        ASPxGridView1.Columns["name"].Caption = time.track.logic.Resources.Localization.Resx.Name;
        // Captions for the seven day groups are built as "Date 1" … "Date 7" and so on; slot 1 is
        // Monday and slot 7 is Sunday, as filled by loadGrid.
        for (int i = 1; i <= 7; i++)
        {
            ASPxGridView1.Columns["date" + i].Caption = time.track.logic.Resources.Localization.Resx.Date + " " + i;
            ASPxGridView1.Columns["movs" + i].Caption = time.track.logic.Resources.Localization.Resx.Movement + " " + i;
            ASPxGridView1.Columns["hours" + i].Caption = time.track.logic.Resources.Localization.Resx.Hours + " " + i;
            ASPxGridView1.Columns["tasks" + i].Caption = time.track.logic.Resources.Localization.Resx.Tasks + " " + i;
        }
        ASPxGridView1.Columns["Validate"].Caption = time.track.logic.Resources.Localization.Resx.Validate;
        refuse = time.track.logic.Resources.Localization.Resx.Refuse;
        delete = time.track.logic.Resources.Localization.Resx.Delete;
        yes = time.track.logic.Resources.Localization.Resx.Yes;
        no = time.track.logic.Resources.Localization.Resx.No;
    }

 



    /// <summary>
    /// Sets, for each data row, which approval icon and which action button show, based on the
    /// row's validatedForExport value.
    /// </summary>
    protected void ASPxGridView1_HtmlRowPrepared(object sender, ASPxGridViewTableRowEventArgs e)
    {

        ASPxGridView grid = (sender as ASPxGridView);

        // The template controls are looked up before the row-type check; for header, footer or
        // group rows they are simply not used.
        ImageButton btnapr = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["Validate"] as GridViewDataColumn, "ButtonAprovar");
        ImageButton btnrec = (ImageButton)ASPxGridView1.FindRowCellTemplateControl(e.VisibleIndex, ASPxGridView1.Columns["Validate"] as GridViewDataColumn, "ButtonRecusar");
        Image imgNotApp = (Image)grid.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageNotApproved");
        Image imgApp = (Image)grid.FindRowCellTemplateControl(e.VisibleIndex, null, "ImageApproved");

        if (e.RowType != GridViewRowType.Data)
            return;

        // The column is string-typed, and a row with no work resume holds DBNull, which gives ""
        // and falls to the else branch. Example: "True" shows the approved icon and the refuse
        // button; "" or "False" shows the not-approved icon and the approve button.
        if (!string.IsNullOrEmpty(e.GetValue("validatedForExport").ToString()) && Convert.ToBoolean(e.GetValue("validatedForExport")))
        {
            imgNotApp.Visible = false;
            imgApp.Visible = true;
            btnapr.Visible = false;
            btnrec.Visible = true;
        }
        else
        {
            imgNotApp.Visible = true;
            imgApp.Visible = false;
            btnapr.Visible = true;
            btnrec.Visible = false;
        }
    }



    /// <summary>
    /// Excel export styling: every cell gets a white background and 7-point Arial, and group rows
    /// are then switched to a light grey fill with black text.
    /// </summary>
    protected void gridExport_RenderBrick(object sender, ASPxGridViewExportRenderingEventArgs e)
    {
        e.BrickStyle.BackColor = System.Drawing.Color.White;
        e.BrickStyle.Font = new System.Drawing.Font("Arial", 7);

        if (e.RowType == GridViewRowType.Group)
        {
            e.BrickStyle.BackColor = System.Drawing.Color.WhiteSmoke;
            e.BrickStyle.ForeColor = System.Drawing.Color.Black;
        }

    }


    /// <summary>
    /// Marks the record named by the row button's command argument as validated for export, then
    /// rebuilds the whole report so the row's icons and buttons reflect the new value.
    /// </summary>
    protected void ButtonAprovar_Command(object sender, CommandEventArgs e)
    {
        TimeTrackLogic.Logic.DbMethods.ChangeWorkResumeValidatedForExport(e.CommandArgument.ToString(), true);

        loadGrid();
    }

    /// <summary>
    /// Same as the approve command but sets the flag to false; loadGrid reruns with the current
    /// tree selection and date, so those must still be set.
    /// </summary>
    protected void ButtonRecusar_Command(object sender, CommandEventArgs e)
    {
        TimeTrackLogic.Logic.DbMethods.ChangeWorkResumeValidatedForExport(e.CommandArgument.ToString(), false);

        loadGrid();

    }

    protected void ASPxButtonConsult_Click(object sender, System.EventArgs e)
    {
        loadGrid();
    }

    /// <summary>
    /// Builds one row per employee, with seven day slots each holding the date, a movement list,
    /// worked hours and distinct task names, plus the week's work-resume id and validation flag,
    /// then stores it in session and binds the grid.
    /// </summary>
    private void loadGrid()
    {
        // The session table is replaced at once, before any validation below, so a rejected
        // consult leaves an empty report in session.
        dtTaskManagementMovementsWeekView = new DataTable();

        // Every column is added without a type, so all values are stored as strings; the export
        // later converts number and the dates back.
        dtTaskManagementMovementsWeekView.Columns.Add("idEmployees");
        dtTaskManagementMovementsWeekView.Columns.Add("number");
        dtTaskManagementMovementsWeekView.Columns.Add("name");
        dtTaskManagementMovementsWeekView.Columns.Add("date1");
        dtTaskManagementMovementsWeekView.Columns.Add("movs1");
        dtTaskManagementMovementsWeekView.Columns.Add("hours1");
        dtTaskManagementMovementsWeekView.Columns.Add("tasks1");
        dtTaskManagementMovementsWeekView.Columns.Add("date2");
        dtTaskManagementMovementsWeekView.Columns.Add("movs2");
        dtTaskManagementMovementsWeekView.Columns.Add("hours2");
        dtTaskManagementMovementsWeekView.Columns.Add("tasks2");
        dtTaskManagementMovementsWeekView.Columns.Add("date3");
        dtTaskManagementMovementsWeekView.Columns.Add("movs3");
        dtTaskManagementMovementsWeekView.Columns.Add("hours3");
        dtTaskManagementMovementsWeekView.Columns.Add("tasks3");
        dtTaskManagementMovementsWeekView.Columns.Add("date4");
        dtTaskManagementMovementsWeekView.Columns.Add("movs4");
        dtTaskManagementMovementsWeekView.Columns.Add("hours4");
        dtTaskManagementMovementsWeekView.Columns.Add("tasks4");
        dtTaskManagementMovementsWeekView.Columns.Add("date5");
        dtTaskManagementMovementsWeekView.Columns.Add("movs5");
        dtTaskManagementMovementsWeekView.Columns.Add("hours5");
        dtTaskManagementMovementsWeekView.Columns.Add("tasks5");
        dtTaskManagementMovementsWeekView.Columns.Add("date6");
        dtTaskManagementMovementsWeekView.Columns.Add("movs6");
        dtTaskManagementMovementsWeekView.Columns.Add("hours6");
        dtTaskManagementMovementsWeekView.Columns.Add("tasks6");
        dtTaskManagementMovementsWeekView.Columns.Add("date7");
        dtTaskManagementMovementsWeekView.Columns.Add("movs7");
        dtTaskManagementMovementsWeekView.Columns.Add("hours7");
        dtTaskManagementMovementsWeekView.Columns.Add("tasks7");
        dtTaskManagementMovementsWeekView.Columns.Add("idWorkResume");
        dtTaskManagementMovementsWeekView.Columns.Add("validatedForExport");

        // employees holds the raw ids for the per-row loop; employeesIds holds the same ids quoted
        // and comma-joined, e.g. "'12', '15'", for the movements query.
        List<string> employees = new List<string>();
        string employeesIds = "";

        if (OnlyIsData)
        {
            employeesIds = "'" + this.loggedIdEmployees + "'";
            employees.Add(loggedIdEmployees);
        }
        else
        {
            // Without a selected node there is nothing to report, so the user is warned and the
            // grid is not rebound here.
            if (TreeDeps.GetSelectedNodes().Count == 0)
            {
                ShowAlertBox(time.track.logic.Resources.Localization.Resx.YouMustSelectAtLeastOneEmployee, "Warning", "");
                return;
            }

            foreach (TreeListNode node in TreeDeps.GetSelectedNodes())
            {

                // Only selected nodes whose key appears among the logged user's employees are
                // kept; department nodes and employees outside that list are skipped.
                if (loggedEmployeeEmployees.Select(string.Format("idEmployees = '{0}'", node.Key)).Length > 0)
                {
                    employeesIds += employeesIds == "" ? string.Format("'{0}'", node.Key) : string.Format(", '{0}'", node.Key);
                    employees.Add(node.Key);
                }
            }
        }

        // Snaps the chosen date back to the Monday of its week. Example: a Wednesday steps back 2
        // days and a Sunday steps back 6, so a week always runs Monday to Sunday.
        DateTime dtinit = ASPxDateEditWeek.Date.Date;

        switch (dtinit.DayOfWeek)
        {
            case DayOfWeek.Monday:
                dtinit = dtinit.Date;
                break;
            case DayOfWeek.Tuesday:
                dtinit = dtinit.Date.AddDays(-1);
                break;
            case DayOfWeek.Wednesday:
                dtinit = dtinit.Date.AddDays(-2);
                break;
            case DayOfWeek.Thursday:
                dtinit = dtinit.Date.AddDays(-3);
                break;
            case DayOfWeek.Friday:
                dtinit = dtinit.Date.AddDays(-4);
                break;
            case DayOfWeek.Saturday:
                dtinit = dtinit.Date.AddDays(-5);
                break;
            case DayOfWeek.Sunday:
                dtinit = dtinit.Date.AddDays(-6);
                break;
        }

        // End of the week is Sunday 23:59:59: Monday plus 7 days minus one second.
        DateTime dtend = dtinit.AddDays(7).AddSeconds(-1);

        DataTable dtMoves = TimeTrackLogic.Logic.DbMethods.GetTaskManagementMovements(employeesIds, dtinit, dtend);
        // Work resumes are fetched by the week's Monday alone, for all employees; the per-employee
        // row is filtered below.
        DataTable dtWorkResume = TimeTrackLogic.Logic.DbMethods.GetWorkResume(dtinit);

        foreach (string employee in employees)
        {
            // Employee details come from the logged user's employee list, so an id missing from it
            // produces no report row.
            DataRow[] rowEmployee = loggedEmployeeEmployees.Select("idEmployees = '" + employee + "'");

            if (rowEmployee.Length > 0)
            {
                DataRow[] workResume = dtWorkResume.Select("idEmployees = '" + employee + "'");
                string number = rowEmployee[0]["number"].ToString();
                string name = rowEmployee[0]["name"].ToString();
                string date1 = "", mov1 = "", hours1 = "", tasks1 = "";
                string date2 = "", mov2 = "", hours2 = "", tasks2 = "";
                string date3 = "", mov3 = "", hours3 = "", tasks3 = "";
                string date4 = "", mov4 = "", hours4 = "", tasks4 = "";
                string date5 = "", mov5 = "", hours5 = "", tasks5 = "";
                string date6 = "", mov6 = "", hours6 = "", tasks6 = "";
                string date7 = "", mov7 = "", hours7 = "", tasks7 = "";


                // Runs exactly seven times, Monday to Sunday at midnight; the next Monday is past
                // dtend and ends the loop.
                for (DateTime idate = dtinit; idate < dtend; idate = idate.AddDays(1))
                {
                    string mov = "";
                    TimeSpan timeworked = new TimeSpan();
                    string taskName = "";

                    // Selects the employee's movements from 00:00:00 to 23:59:59 of this day,
                    // inclusive at both ends.
                    DataRow[] movimentos = dtMoves.Select(string.Format("idEmployees = '{0}' AND date >= '{1:yyyy-MM-dd HH:mm:ss}' AND date <= '{2:yyyy-MM-dd HH:mm:ss}'", employee, idate, idate.AddDays(1).AddSeconds(-1)));

                    for (int a = 0; a < movimentos.Length; a++)
                    {
                        // Each movement adds "HH:mm; " when approved or "HH:mm (P); " when
                        // pending. Example: 08:00 approved and 12:00 pending give "08:00; 12:00
                        // (P); ".
                        string apv = Convert.ToBoolean(movimentos[a]["approved"]) ? "; " : " (P); ";
                        mov += Convert.ToDateTime(movimentos[a]["date"]).ToString("HH:mm") + apv;

                        // Task names are collected once each, joined by " | ", in the order they
                        // first appear that day.
                        if (!taskName.Split(new string[] { " | " }, StringSplitOptions.None).Contains(movimentos[a]["task"].ToString()))
                        {
                            taskName += string.IsNullOrEmpty(taskName) ? movimentos[a]["task"].ToString() : " | " + movimentos[a]["task"].ToString();
                        }

                        // Movements are paired in order as in/out: each odd index adds the time
                        // since the one before it. Example: 08:00, 12:00, 13:00, 17:30 give 4:00 +
                        // 4:30 = 8:30; with an odd count the last movement is left unpaired.
                        if (a % 2 == 1)
                        {
                            timeworked += Convert.ToDateTime(movimentos[a]["date"]) - Convert.ToDateTime(movimentos[a - 1]["date"]);
                        }
                    }

                    bool removeLunchHour = Convert.ToBoolean(rowEmployee[0]["removeLunchHour"]),
                        removeLunchHourWithoutMoviments = Convert.ToBoolean(rowEmployee[0]["removeLunchHourWithoutMoviments"]),
                        trabalha, semEscala;
                    DataTable dt;
                    TimeSpan expectedBreakTimeFromSchedule = new TimeSpan();

                    // A scheduled break is taken off only when a lunch-removal flag is set, the
                    // day has exactly two movements and the employee has a schedule that day;
                    // otherwise the raw paired time stands.
                    if ((removeLunchHour || removeLunchHourWithoutMoviments) && movimentos.Length == 2 && TimeTrackLogic.Logic.Core.HasEmployeeSchedule(employee, idate, out dt, out trabalha, out semEscala))
                    {
                        string idSchedule = dt.Rows[0]["idSchedules"].ToString();
                        // Fills expectedBreakTimeFromSchedule from the schedule's configured
                        // breaks; it stays zero if nothing is added.
                        TimeTrackLogic.Logic.Core.GetExpectedBreakTimeFromSchedule(idSchedule, TimeTrackLogic.Logic.DbMethods.getSchedulesBreaks(idSchedule), ref expectedBreakTimeFromSchedule);

                        // For an exempt schedule, the break is the time of day held in
                        // isentoBreakTime; an empty value falls back to midnight, i.e. a zero
                        // break.
                        if (Convert.ToBoolean(dt.Rows[0]["isento"]))
                        {
                            DateTime isentoBreakTime = DateTime.Now.Date;
                            if (dt.Rows[0]["isentoBreakTime"].ToString() != "")
                            {
                                isentoBreakTime = Convert.ToDateTime(dt.Rows[0]["isentoBreakTime"]);
                            }
                            expectedBreakTimeFromSchedule = TimeSpan.Parse(isentoBreakTime.ToString("HH:mm:ss"));
                        }

                        // A zero break skips the deduction entirely.
                        if (expectedBreakTimeFromSchedule.TotalMinutes > 0)
                        {
                            DateTime notDiscountBreakIfWorkLessThan = Convert.ToDateTime(dt.Rows[0]["notDiscountBreakIfWorkLessThan"]);
                            // The threshold is read as a time of day and turned into minutes.
                            // Example: 06:00 gives 360, so a 5-hour day keeps its full time while
                            // a 9-hour day with a 1-hour break drops to 8:00.
                            int notDiscountBreakIfWorkLessThanMinutes = (notDiscountBreakIfWorkLessThan.Hour * 60) + notDiscountBreakIfWorkLessThan.Minute;
                            bool discountBreakTime = true;

                            // A threshold of 0 minutes means the break is always deducted.
                            if (notDiscountBreakIfWorkLessThanMinutes > 0 && timeworked.TotalMinutes < notDiscountBreakIfWorkLessThanMinutes)
                            {
                                discountBreakTime = false;
                            }

                            if (discountBreakTime)
                            {
                                // The result is clamped at zero, so a break longer than the worked
                                // time yields 00:00 rather than a negative value.
                                if (timeworked - expectedBreakTimeFromSchedule <= TimeSpan.Zero)
                                {
                                    timeworked = TimeSpan.Zero;
                                }
                                else
                                {
                                    timeworked -= expectedBreakTimeFromSchedule;
                                }
                            }

                        }

                    }

                    // Each day lands in its fixed slot by weekday: Monday in slot 1 through Sunday
                    // in slot 7.
                    switch (idate.DayOfWeek)
                    {
                        case DayOfWeek.Monday:
                            date1 = idate.ToString("yyyy-MM-dd");
                            mov1 = mov;
                            // The hh:mm format shows only the hours component (0–23) and the
                            // minutes of the TimeSpan.
                            hours1 = timeworked.ToString(@"hh\:mm");
                            tasks1 = taskName;
                            break;
                        case DayOfWeek.Tuesday:
                            date2 = idate.ToString("yyyy-MM-dd");
                            mov2 = mov;
                            hours2 = timeworked.ToString(@"hh\:mm");
                            tasks2 = taskName;
                            break;
                        case DayOfWeek.Wednesday:
                            date3 = idate.ToString("yyyy-MM-dd");
                            mov3 = mov;
                            hours3 = timeworked.ToString(@"hh\:mm");
                            tasks3 = taskName;
                            break;
                        case DayOfWeek.Thursday:
                            date4 = idate.ToString("yyyy-MM-dd");
                            mov4 = mov;
                            hours4 = timeworked.ToString(@"hh\:mm");
                            tasks4 = taskName;
                            break;
                        case DayOfWeek.Friday:
                            date5 = idate.ToString("yyyy-MM-dd");
                            mov5 = mov;
                            hours5 = timeworked.ToString(@"hh\:mm");
                            tasks5 = taskName;
                            break;
                        case DayOfWeek.Saturday:
                            date6 = idate.ToString("yyyy-MM-dd");
                            mov6 = mov;
                            hours6 = timeworked.ToString(@"hh\:mm");
                            tasks6 = taskName;
                            break;
                        case DayOfWeek.Sunday:
                            date7 = idate.ToString("yyyy-MM-dd");
                            mov7 = mov;
                            hours7 = timeworked.ToString(@"hh\:mm");
                            tasks7 = taskName;
                            break;
                    }

                }

                // Values are passed in the same order as the columns added above; with no work
                // resume the last two are null, stored as DBNull, which HtmlRowPrepared reads as
                // not validated.
                dtTaskManagementMovementsWeekView.Rows.Add(employee, number, name,
                    date1, mov1, hours1, tasks1,
                    date2, mov2, hours2, tasks2,
                    date3, mov3, hours3, tasks3,
                    date4, mov4, hours4, tasks4,
                    date5, mov5, hours5, tasks5,
                    date6, mov6, hours6, tasks6,
                    date7, mov7, hours7, tasks7,
                    workResume.Length > 0 ? workResume[0]["idWorkResume"] : null,
                    workResume.Length > 0 ? workResume[0]["validatedForExport"] : null);


            }
        }

        // Binds straight away so the grid reflects the new data in this response, not only on the
        // next Page_Load.
        ASPxGridView1.DataSource = dtTaskManagementMovementsWeekView;
        ASPxGridView1.KeyFieldName = "idEmployees";
        ASPxGridView1.DataBind();
    }

    /// <summary>
    /// Writes the report held in session to an .xlsx file under the site's Downloads\Excel folder
    /// and opens it in a new browser window; nothing happens while no consult has produced rows.
    /// </summary>
    protected void ImageButtonXLS_Click(object sender, ImageClickEventArgs e)
    {
        try
        {

            if (dtTaskManagementMovementsWeekView != null && dtTaskManagementMovementsWeekView.Rows.Count > 0)
            {
                // MapPath of the root may or may not end in a backslash, so one is added to make
                // the joined path valid.
                string serverPath = Server.MapPath("~");

                if (!serverPath.EndsWith(@"\"))
                {
                    serverPath += @"\";
                }

                // The file name carries the current time to the second, e.g. Excel_…_HHmmss.xlsx,
                // so exports made in different seconds never overwrite each other.
                string fileName = serverPath + @"Downloads\Excel" + @"\" + "Excel_" + DateTime.Now.ToString("yyyy-MM-dd_HHmmss") + ".xlsx";

                Shared.Log.Debug("FileName: " + fileName);

                ClosedXML.Excel.XLWorkbook wb = new ClosedXML.Excel.XLWorkbook();

                System.Data.DataTable dt = new DataTable();

                // Headers use the same localized words as the grid captions; number is typed int
                // and the dates DateTime, so Excel receives real numbers and dates rather than
                // text.
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Number, typeof(int));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Name, typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Date + " 1", typeof(DateTime));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Movement + " 1", typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Hours + " 1", typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Tasks + " 1", typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Date + " 2", typeof(DateTime));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Movement + " 2", typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Hours + " 2", typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Tasks + " 2", typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Date + " 3", typeof(DateTime));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Movement + " 3", typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Hours + " 3", typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Tasks + " 3", typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Date + " 4", typeof(DateTime));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Movement + " 4", typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Hours + " 4", typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Tasks + " 4", typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Date + " 5", typeof(DateTime));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Movement + " 5", typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Hours + " 5", typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Tasks + " 5", typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Date + " 6", typeof(DateTime));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Movement + " 6", typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Hours + " 6", typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Tasks + " 6", typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Date + " 7", typeof(DateTime));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Movement + " 7", typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Hours + " 7", typeof(string));
                dt.Columns.Add(time.track.logic.Resources.Localization.Resx.Tasks + " 7", typeof(string));


                // Each session row is copied with conversions; a value that cannot be converted,
                // such as a non-numeric number, throws and is handled by the catch below.
                for (int i = 0; i < dtTaskManagementMovementsWeekView.Rows.Count; i++)
                {
                    dt.Rows.Add(Convert.ToInt32(dtTaskManagementMovementsWeekView.Rows[i]["number"]), 
                        dtTaskManagementMovementsWeekView.Rows[i]["name"].ToString(),
                        Convert.ToDateTime(dtTaskManagementMovementsWeekView.Rows[i]["date1"]),
                        dtTaskManagementMovementsWeekView.Rows[i]["movs1"].ToString(),
                        dtTaskManagementMovementsWeekView.Rows[i]["hours1"].ToString(),
                        dtTaskManagementMovementsWeekView.Rows[i]["tasks1"].ToString(),
                        Convert.ToDateTime(dtTaskManagementMovementsWeekView.Rows[i]["date2"]),
                        dtTaskManagementMovementsWeekView.Rows[i]["movs2"].ToString(),
                        dtTaskManagementMovementsWeekView.Rows[i]["hours2"].ToString(),
                        dtTaskManagementMovementsWeekView.Rows[i]["tasks2"].ToString(),
                        Convert.ToDateTime(dtTaskManagementMovementsWeekView.Rows[i]["date3"]),
                        dtTaskManagementMovementsWeekView.Rows[i]["movs3"].ToString(),
                        dtTaskManagementMovementsWeekView.Rows[i]["hours3"].ToString(),
                        dtTaskManagementMovementsWeekView.Rows[i]["tasks3"].ToString(),
                        Convert.ToDateTime(dtTaskManagementMovementsWeekView.Rows[i]["date4"]),
                        dtTaskManagementMovementsWeekView.Rows[i]["movs4"].ToString(),
                        dtTaskManagementMovementsWeekView.Rows[i]["hours4"].ToString(),
                        dtTaskManagementMovementsWeekView.Rows[i]["tasks4"].ToString(),
                        Convert.ToDateTime(dtTaskManagementMovementsWeekView.Rows[i]["date5"]),
                        dtTaskManagementMovementsWeekView.Rows[i]["movs5"].ToString(),
                        dtTaskManagementMovementsWeekView.Rows[i]["hours5"].ToString(),
                        dtTaskManagementMovementsWeekView.Rows[i]["tasks5"].ToString(),
                        Convert.ToDateTime(dtTaskManagementMovementsWeekView.Rows[i]["date6"]),
                        dtTaskManagementMovementsWeekView.Rows[i]["movs6"].ToString(),
                        dtTaskManagementMovementsWeekView.Rows[i]["hours6"].ToString(),
                        dtTaskManagementMovementsWeekView.Rows[i]["tasks6"].ToString(),
                        Convert.ToDateTime(dtTaskManagementMovementsWeekView.Rows[i]["date7"]),
                        dtTaskManagementMovementsWeekView.Rows[i]["movs7"].ToString(),
                        dtTaskManagementMovementsWeekView.Rows[i]["hours7"].ToString(),
                        dtTaskManagementMovementsWeekView.Rows[i]["tasks7"].ToString());


                }


                // The using block disposes the workbook after saving, whether or not SaveAs
                // succeeds.
                using (wb)
                {
                    wb.Worksheets.Add(dt, "Excel");
                    // Column widths are fitted to their contents on the single sheet just added.
                    wb.Worksheet(1).Columns().AdjustToContents();
                    wb.SaveAs(fileName);
                }

                FileInfo file = new FileInfo(fileName);
                // The open-window script is registered only if the file really exists on disk.
                if (file.Exists)
                {
                    // The download URL is built from the portal's base URL plus the same
                    // Downloads/Excel folder and file name used on disk.
                    string urlFile = TimeTrackLogic.PortalUrl + "Downloads/Excel/" + file.Name;
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenWindow", "window.open('" + urlFile + "','_blank');", true);
                }
            }

        }
        catch (Exception ex)
        {
            // Any failure in building, saving or opening the file is logged and shown to the user
            // as an error alert instead of breaking the page.
            Shared.Log.Error("", ex);
            ShowAlertBox(ex.Message, "Error", "");
        }
    }
}
