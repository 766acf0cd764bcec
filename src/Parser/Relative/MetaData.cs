namespace Parser.Relative
{
	using System;
	using System.Collections;

	/// <summary>
	/// The columns of a relation, in order. A column is found by its full name,
	/// Section.Table.Item, or by its item alone where no other column has it.
	/// </summary>
	internal class MetaData : IResultSetMetaData
	{
		/// <summary>
		/// Keyed by full name, case-insensitively when built by the parameterless constructor.
		/// </summary>
		private Hashtable map;
		private HeadInfo[] heads;

		/// <param name="map">HeadInfo by full name, each holding its index</param>
		public MetaData(Hashtable map)
		{
			this.map = map;
			// The indices held in the map must be exactly 0 to Count-1, each once.
			heads = new HeadInfo[map.Count];
			foreach (HeadInfo head in map.Values)
				heads[head.getIndex()] = head;
		}

		public MetaData() : this(new Hashtable(StringComparer.OrdinalIgnoreCase))
		{
		}

		/// <summary>
		/// Appends a column.
		/// </summary>
		public void add(string name, int type)
		{
			// A name already present has its map entry replaced, but the earlier column stays in
			// heads, reachable by index.
			HeadInfo head = new HeadInfo(name, type, heads.Length);
			map[name] = head;
			// The array is copied on each add, so n columns cost O(n²) copies.
			HeadInfo[] tmp = new HeadInfo[heads.Length + 1];
			heads.CopyTo(tmp, 0);
			tmp[heads.Length] = head;
			heads = tmp;
		}

		public int GetColumnCount()
		{
			return heads.Length;
		}

		public int GetColumnType(int column)
		{
			return heads[column].getHeadType();
		}

		public string GetTableName(int column)
		{
			return heads[column].getTable();
		}

		public string GetSchemaName(int column)
		{
			return heads[column].getSchema();
		}

		public string GetColumnName(int column)
		{
			return heads[column].getColumn();
		}

		public string getName(int column)
		{
			return heads[column].getName();
		}

		public int getColumnDepth(int column)
		{
			return heads[column].getDepth();
		}

		public int getColumnIndex(string name)
		{
			// A full name is tried first, then a case-insensitive match on the item part alone.
			// With S.T.A and S.U.A, "A" throws as ambiguous while "S.T.A" is found.
			HeadInfo head = (HeadInfo) map[name];
			if (head != null)
				return head.getIndex();
			int index = -1;
			for (int i = 0; i < heads.Length; i++)
			{
				if (string.Compare(heads[i].getColumn(), name, true) != 0)
					continue;
				if (index >= 0)
					throw new SQLException("Ambiouse column name " + name);
				index = i;
			}
			if (index < 0)
				throw new SQLException("Unknown column " + name);
			return index;
		}

		public int getColumnType(string name)
		{
			return GetColumnType(getColumnIndex(name));
		}
	}
}
