/*
 * Declares row-by-row access to a query result. Next moves between rows, values are read by column
 * index or by name, and metadata describes the columns.
 */
namespace Parser.Relative
{
	/// <summary>
	/// Summary description for IResultSet.
	/// </summary>
	public interface IResultSet
	{
		bool Next();
		void Close();
		bool WasNull();
		string GetString(int columnIndex);
		int GetInt(int columnIndex);
		float GetFloat(int columnIndex);

		string GetString(string columnName);
		int GetInt(string columnName);
		float GetFloat(string columnName);
		IResultSetMetaData GetMetaData();
 	    object GetObject(int columnIndex);
 	    object GetObject(string columnName);
				
		int FindColumn(string columnName);
	}
}
