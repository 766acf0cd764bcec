using System;
using Parser;
using Parser.Relative;

/// <summary>
/// Query SOURCE "SQL": SOURCE is an XML snapshot's path, or a data source number.
/// Prints the column names, then one line a row, values separated by tabs.
/// </summary>
class Program
{
	static int Main(string[] args)
	{
		try
		{
			int id;
			Engine engine = int.TryParse(args[0], out id) ? new Engine(id) : new Engine(args[0]);
			IResultSet rs = engine.Query(args[1]);
			IResultSetMetaData meta = rs.GetMetaData();
			string[] line = new string[meta.GetColumnCount()];
			for (int i = 0; i < line.Length; i++)
				line[i] = meta.GetColumnName(i);
			Console.WriteLine(string.Join("\t", line));
			while (rs.Next())
			{
				for (int i = 0; i < line.Length; i++)
					line[i] = rs.GetString(i);
				Console.WriteLine(string.Join("\t", line));
			}
			return 0;
		}
		catch (SQLException e)
		{
			Console.Error.WriteLine(e.Message);
			return 1;
		}
	}
}
