/*
 * Gives subclasses the TimeTrack connection string, read from configuration on each access.
 */
using System.Configuration;

namespace Data
{
  public class MainObject
  {
    protected static string ConnectionString
    {
      get { return ConfigurationManager.ConnectionStrings["TimeTrack"].ConnectionString; }
    }
  }
}
