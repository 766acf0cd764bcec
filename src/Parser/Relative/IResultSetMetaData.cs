namespace Parser.Relative
{
	/// <summary>
	/// Summary description for IResultSetMetaData.
	/// </summary>
	public interface IResultSetMetaData
	{
	    int GetColumnCount();
		int GetColumnType(int column);
		string GetTableName(int column);
		string GetSchemaName(int column);
 	    string GetColumnName(int column);
	}
}
