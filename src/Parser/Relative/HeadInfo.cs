namespace Parser.Relative
{
	using System;
	
	/// <summary> Immutable</summary>
	internal class HeadInfo
	{
		/// <returns> index of head
		/// </returns>
		public int getIndex()
		{
			return index; //index in ResultSet
		}
		
		/// <returns> the type of this head
		/// </returns>
		public int getHeadType()
		{
			return type;
		}
		
		/// <returns> full name, equal
		/// METAData.getSchemaName()+METAData.getTableName()+METAData.getColumnName()
		/// am empty string
		/// </returns>
		public string getName()
		{
			return name;
		}
		
		/// <returns> schama name or an empty string
		/// </returns>
		public string getSchema()
		{
			return schema;
		}
		
		/// <returns> table name or an empty string
		/// </returns>
		public string getTable()
		{
			return table;
		}
		
		/// <returns> column name or full name
		/// </returns>
		public string getColumn()
		{
			return column;
		}
		
		/// <returns> the depth of nest of sql
		/// </returns>
		public int getDepth()
		{
			return depth;
		}
		
		/// <returns> head id, a group by function
		/// </returns>
		public object getID()
		{
			return headID;
		}

		
		public HeadInfo(string name, int type, int index, int depth, object id)
		{
			this.name = name;
			// Only a name with exactly three dot-separated parts fills schema and table. Otherwise
			// column holds the whole name and schema and table stay null.
			string[] detail = name.Split('.');
			if (detail.Length == 3)
			{
				schema = detail[0];
				table = detail[1];
				column = detail[2];
			}
			else
			{
				column = name;
			}
			this.type = type;
			this.index = index;
			this.depth = depth;
			headID = id;
		}
		
		/// <summary>
		/// depth 0 and no id.
		/// </summary>
		public HeadInfo(string name, int type, int index):this(name, type, 
			index, 0, null)
		{
		}
		
		public HeadInfo(string schema, string table, string column,
			int type, int index, object id)
		{
			this.column = column;
			this.schema = schema;
			this.table = table;
			// Parts are joined without separators, e.g. "s"+"t"+"c" gives "stc". depth stays 0.
			this.name = schema + table + column;
			this.type = type;
			this.index = index;
			this.headID = id;
		}
		
		/// <summary>
		/// Equality and the hash use only name, type, index and depth. headID and the
		/// schema/table/column parts are ignored.
		/// </summary>
		public override bool Equals(object obj)
		{
			HeadInfo m = obj as HeadInfo;
			return m != null?name.Equals(m.name) && type == m.type && index 
				== m.index && depth == m.depth:false;
		}
		
		public override int GetHashCode()
		{
			int code = name.GetHashCode();
			code ^= type.GetHashCode();
			code ^= index.GetHashCode();
			code ^= depth.GetHashCode();
			return code;
		}
		
		public override string ToString()
		{
			return name;
		}
		
		private string name;
		private string column;
		private string table;
		private string schema;
		private int type;
		private int index;
		private int depth;
		private object headID;
	}
}
