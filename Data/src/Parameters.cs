/*
 * Maps true to 1 and false to 0.
 */
namespace time.track.utils
{
  public static class Parameters
  {
    public static int BoolToInt(bool value)
    {
      return value ? 1 : 0;
    }
  }
}
