/*
 * Holds one function id as a compile-time string constant.
 */
namespace time.track.logic
{
  public static class Oids
  {
    public const string oidFunctionstimetrackPortalTaskManagementReportMovementsWeekView = "b6a1d3f0-5c2e-4f7a-9e1d-7c3b2a4e8f10";
  }
}
