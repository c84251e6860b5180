/*
 * Schedule helpers over DbMethods: one finds an employee's schedules for the weekday of a date,
 * and the other adds up the lengths of a schedule's breaks.
 */
using System;
using System.Data;
using Data;

namespace time.track.logic
{
  public class Core
  {
    private readonly DbMethods dbMethods;

    public Core(DbMethods dbMethods)
    {
      this.dbMethods = dbMethods;
    }

    // dt: the schedules of that weekday; trabalha: the employee works that day; semEscala: he has no schedule at all
    public bool HasEmployeeSchedule(string idEmployees, DateTime date, out DataTable dt, out bool trabalha, out bool semEscala)
    {
      DataTable schedules = dbMethods.GetEmployeeSchedules(idEmployees);
      semEscala = schedules.Rows.Count == 0;
      // Clone copies only the columns, so dt starts empty and receives just the matching rows.
      dt = schedules.Clone();
      // Rows match only if weekDay is stored as .NET's DayOfWeek number, from Sunday 0 to Saturday
      // 6.
      foreach (DataRow row in schedules.Select("weekDay = " + (int)date.DayOfWeek))
        dt.ImportRow(row);
      trabalha = dt.Rows.Count > 0;
      return trabalha;
    }

    public void GetExpectedBreakTimeFromSchedule(string idSchedule, DataTable dtb, ref TimeSpan expectedBreakTime)
    {
      // Adds to the caller's value instead of resetting it, so the caller must start from zero; a
      // 12:00–13:00 break adds one hour.
      foreach (DataRow row in dtb.Rows)
        expectedBreakTime += TimeSpan.Parse(row["endTime"].ToString()) - TimeSpan.Parse(row["startTime"].ToString());
    }
  }
}
