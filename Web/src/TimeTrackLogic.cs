/*
 * Per-user session state. Logic wires one DbMethods into a Core, and TimeTrackLogic signs the user
 * in through it. After that it caches the user's identity, function ids, employees and the
 * department tree for the pages to read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Data;

namespace time.track.logic
{
  public class Logic
  {
    public Logic()
    {
      DbMethods = new DbMethods();
      Core = new Core(DbMethods);
    }

    public DbMethods DbMethods { get; private set; }
    public Core Core { get; private set; }
  }

  // the signed-in user's session object
  public class TimeTrackLogic
  {
    /// <summary>
    /// Each TimeTrackLogic builds its own Logic, and with it its own DbMethods and Core.
    /// </summary>
    public Logic Logic { get; } = new Logic();
    public string PortalUrl { get; private set; }
    public string IdEmployees { get; private set; }
    public bool OnlyIsData { get; private set; }
    public List<string> UserFunctions { get; } = new List<string>();
    public DataTable Employees { get; private set; }
    public DataTable DepartmentsEmployeesTree { get; private set; }

    public bool SignIn(string username, string password, string portalUrl)
    {
      DataTable user = Logic.DbMethods.GetUser(username, password);
      // With no matching user it returns false before setting anything.
      if (user.Rows.Count == 0)
        return false;

      PortalUrl = portalUrl;
      // If several rows match, only the first is used.
      IdEmployees = user.Rows[0]["idEmployees"].ToString();
      OnlyIsData = Convert.ToBoolean(user.Rows[0]["onlyIsData"]);
      // Function ids are appended, so calling SignIn twice on the same object would repeat them;
      // Login makes a new object for each attempt.
      foreach (DataRow row in Logic.DbMethods.GetUserFunctions(user.Rows[0]["idUsers"].ToString()).Rows)
        UserFunctions.Add(row["oidFunction"].ToString());
      // Loads every undeleted employee, not only those linked to the signed-in user.
      Employees = Logic.DbMethods.GetEmployees();
      DepartmentsEmployeesTree = Logic.DbMethods.GetDepartmentsEmployeesTree();
      return true;
    }
  }
}
