/*
 * One process-wide log4net logger named TimeTrack, shared through a static field.
 */
using log4net;

namespace time.track.utils
{
  public static class Shared
  {
    public static readonly ILog Log = LogManager.GetLogger("TimeTrack");
  }
}
