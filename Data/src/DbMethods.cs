/*
 * Runs the portal's fixed SQL against the TimeTrack database. Each public method binds its
 * arguments as SqlParameters and returns the first result table; the one update returns nothing.
 * Every SELECT skips rows of its main table that have a deletedAt. TimeTrackLogic.SignIn calls
 * GetUser, GetUserFunctions, GetEmployees and the tree query, and Core reads weekday schedules
 * through GetEmployeeSchedules.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace Data
{
  public class DbMethods : MainObject
  {
    /// <summary>
    /// A row comes back only when both username and password equal the stored values for an
    /// undeleted user; onlyIsData is later read as a bool.
    /// </summary>
    private static string SQL_GET_User = "SELECT idUsers, idEmployees, onlyIsData FROM Users WHERE deletedAt IS NULL AND username = @username AND password = @password";
    private static string SQL_GET_UserFunctions = "SELECT oidFunction FROM UsersFunctions WHERE deletedAt IS NULL AND idUsers = @idUsers";
    private static string SQL_GET_Employees = "SELECT idEmployees, number, name, removeLunchHour, removeLunchHourWithoutMoviments FROM Employees WHERE deletedAt IS NULL ORDER BY number";
    /// <summary>
    /// Builds one flat id/parentId/name table for a tree: departments are roots with a NULL parent,
    /// and employees are children pointing at their department's id, with both kinds of id sharing
    /// the id column.
    /// </summary>
    private static string SQL_GET_DepartmentsEmployeesTree = "SELECT idDepartment AS id, NULL AS parentId, name FROM Department WHERE deletedAt IS NULL UNION ALL SELECT idEmployees, idDepartment, name FROM Employees WHERE deletedAt IS NULL";
    private static string SQL_GET_TaskManagementMovements = "SELECT m.idEmployees, m.date, m.approved, t.name AS task FROM TaskManagementMovements m, Tasks t WHERE m.deletedAt IS NULL AND m.idTasks = t.idTasks AND m.idEmployees IN ({0}) AND m.date BETWEEN @start AND @end ORDER BY m.date";
    private static string SQL_GET_EmployeeSchedules = "SELECT s.idSchedules, s.isento, s.isentoBreakTime, s.notDiscountBreakIfWorkLessThan, es.weekDay FROM EmployeesSchedules es, Schedules s WHERE es.deletedAt IS NULL AND s.deletedAt IS NULL AND es.idSchedules = s.idSchedules AND es.idEmployees = @idEmployees";
    private static string SQL_GET_SchedulesBreaks = "SELECT startTime, endTime FROM SchedulesBreaks WHERE deletedAt IS NULL AND idSchedules = @idSchedules";
    /// <summary>
    /// Picks resumes by exact equality on startDate, so the value passed must equal the stored
    /// start, not just fall inside the period.
    /// </summary>
    private static string SQL_GET_WorkResume = "SELECT idWorkResume, idEmployees, validatedForExport FROM WorkResume WHERE deletedAt IS NULL AND startDate = @startDate";
    private static string SQL_UPDATE_WorkResumeValidatedForExport = "UPDATE WorkResume SET validatedForExport = @validated WHERE idWorkResume = @idWorkResume";

    /// <summary>
    /// Every read goes through here: SqlHelper fills a DataSet and only its first table is
    /// returned, which is enough since each query is a single SELECT.
    /// </summary>
    private static DataTable GetTable(string sql, params SqlParameter[] parameters)
    {
      return SqlHelper.ExecuteDataset(ConnectionString, CommandType.Text, sql, parameters).Tables[0];
    }

    public DataTable GetUser(string username, string password)
    {
      return GetTable(SQL_GET_User, new SqlParameter("@username", username), new SqlParameter("@password", password));
    }

    public DataTable GetUserFunctions(string idUsers)
    {
      return GetTable(SQL_GET_UserFunctions, new SqlParameter("@idUsers", idUsers));
    }

    public DataTable GetEmployees()
    {
      return GetTable(SQL_GET_Employees);
    }

    public DataTable GetDepartmentsEmployeesTree()
    {
      return GetTable(SQL_GET_DepartmentsEmployeesTree);
    }

    // employeesIds: "'id1', 'id2'"
    public DataTable GetTaskManagementMovements(string employeesIds, DateTime start, DateTime end)
    {
      // Each quoted id becomes its own parameter. For "'E1', 'E2'" the split gives "'E1'" and "
      // 'E2'"; trimming spaces and then quotes leaves E1 and E2, bound as @id0 and @id1, so the IN
      // list reads @id0, @id1. An empty string still yields one parameter, @id0, bound to an empty
      // value.
      List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@start", start), new SqlParameter("@end", end) };
      List<string> names = new List<string>();
      foreach (string id in employeesIds.Split(','))
      {
        // Names are numbered by the list's current count, so they stay unique and in the same
        // order as the ids.
        names.Add("@id" + names.Count);
        parameters.Add(new SqlParameter(names[names.Count - 1], id.Trim().Trim('\'')));
      }
      return GetTable(string.Format(SQL_GET_TaskManagementMovements, string.Join(", ", names)), parameters.ToArray());
    }

    public DataTable GetEmployeeSchedules(string idEmployees)
    {
      return GetTable(SQL_GET_EmployeeSchedules, new SqlParameter("@idEmployees", idEmployees));
    }

    public DataTable getSchedulesBreaks(string idSchedule)
    {
      return GetTable(SQL_GET_SchedulesBreaks, new SqlParameter("@idSchedules", idSchedule));
    }

    public DataTable GetWorkResume(DateTime startDate)
    {
      return GetTable(SQL_GET_WorkResume, new SqlParameter("@startDate", startDate));
    }

    public void ChangeWorkResumeValidatedForExport(string idWorkResume, bool validated)
    {
      // The row count from ExecuteNonQuery is dropped, so an id that matches no row changes
      // nothing and raises no error.
      SqlHelper.ExecuteNonQuery(ConnectionString, CommandType.Text, SQL_UPDATE_WorkResumeValidatedForExport, new SqlParameter("@validated", validated), new SqlParameter("@idWorkResume", idWorkResume));
    }
  }
}
