namespace Parser.Relative
{
	using Parser.Item;
	using Parser.Util;

	/// <summary>
	/// The tuples that have the same values of the group by expressions.
	/// </summary>
	internal class Group
	{
		/// <summary>
		/// heads is shared with the GroupList; groupID holds one value per head, at the same index.
		/// </summary>
		private List heads;
		private ArrayList groupID;
		private TupleList tuples;

		/// <param name="heads">GroupHead of each group by expression</param>
		/// <param name="groupID">value of each group by expression</param>
		public Group(List heads, ArrayList groupID)
		{
			this.heads = heads;
			this.groupID = groupID;
		}

		/// <summary>
		/// All tuples of a relation as one group.
		/// </summary>
		public Group(TupleList tuples) : this(new ArrayList(), new ArrayList())
		{
			// All tuples form one group with no heads or ids, so equalID matches any id and
			// getValue always throws SQL_004.
			this.tuples = tuples;
		}

		public bool equalID(ArrayList id)
		{
			// Only groupID's length is compared, and Equals puts 2 and 2.0 in the same group.
			for (int i = 0; i < groupID.size(); i++)
			{
				if (!groupID.get(i).Equals(id.get(i)))
					return false;
			}
			return true;
		}

		public void addTuple(Tuple tup)
		{
			// The list takes the metadata of the first tuple added.
			if (tuples == null)
				tuples = new TupleList(tup.getMetaData());
			tuples.addTuple(tup);
		}

		public TupleList getTuples()
		{
			return tuples;
		}

		/// <returns>the group's value of the group by expression with that name</returns>
		public DataItem getValue(string name)
		{
			for (int i = 0; i < heads.size(); i++)
			{
				// == compares string values, case-sensitively.
				if (((GroupHead) heads.get(i)).getName() == name)
					return (DataItem) groupID.get(i);
			}
			throw new SQLException(ErrorMap.SQL_004.getMessage(), ErrorMap.SQL_004.getError());
		}
	}
}
