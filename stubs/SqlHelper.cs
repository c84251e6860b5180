// Stand-in for Microsoft.ApplicationBlocks.Data (not served) and for SQL Server (not here):
// SqlHelper's calls, with the same SqlParameters, run on SQLite through Mono.Data.Sqlite.
using System;
using System.Data;
using System.Data.SqlClient;
using Mono.Data.Sqlite;

namespace Microsoft.ApplicationBlocks.Data
{
  public static class SqlHelper
  {
    public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
    {
      using (SqliteConnection connection = new SqliteConnection(connectionString))
      using (SqliteCommand command = CreateCommand(connection, commandText, commandParameters))
      {
        DataSet ds = new DataSet();
        new SqliteDataAdapter(command).Fill(ds);
        return ds;
      }
    }

    public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
    {
      using (SqliteConnection connection = new SqliteConnection(connectionString))
      using (SqliteCommand command = CreateCommand(connection, commandText, commandParameters))
      {
        return command.ExecuteNonQuery();
      }
    }

    private static SqliteCommand CreateCommand(SqliteConnection connection, string commandText, SqlParameter[] commandParameters)
    {
      connection.Open();
      SqliteCommand command = new SqliteCommand(commandText, connection);
      foreach (SqlParameter parameter in commandParameters)
      {
        // dates are kept as text, compared in the form SQL Server's datetime sorts in
        object value = parameter.Value is DateTime ? ((DateTime)parameter.Value).ToString("yyyy-MM-dd HH:mm:ss") : parameter.Value;
        command.Parameters.AddWithValue(parameter.ParameterName, value);
      }
      return command;
    }
  }
}
