/*
 * One row: a list of DataItems, read by position or by column name through its MetaData.
 */
namespace Parser.Relative
{
	using Parser.Item;
	using Parser.Util;

	/// <summary>
	/// One row of a relation.
	/// </summary>
	internal class Tuple
	{
		private MetaData meta;
		private ArrayList values;

		public Tuple(MetaData meta, ArrayList values)
		{
			this.meta = meta;
			this.values = values;
		}

		public MetaData getMetaData()
		{
			return meta;
		}

		public DataItem getValue(int column)
		{
			return (DataItem) values.get(column);
		}

		public DataItem getValue(string column)
		{
			// The name goes through MetaData.getColumnIndex, which takes a full name or an item
			// name no other column has, and otherwise throws.
			return getValue(meta.getColumnIndex(column));
		}

		/// <returns>true when both rows hold equal values, NULL equal to NULL</returns>
		public override bool Equals(object obj)
		{
			Tuple tup = obj as Tuple;
			if (tup == null || tup.values.size() != values.size())
				return false;
			for (int i = 0; i < values.size(); i++)
			{
				if (!getValue(i).Equals(tup.getValue(i)))
					return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			// XOR ignores order, so rows (1, 2) and (2, 1) hash alike but differ by Equals.
			int hash = 0;
			for (int i = 0; i < values.size(); i++)
				hash ^= getValue(i).GetHashCode();
			return hash;
		}
	}
}
