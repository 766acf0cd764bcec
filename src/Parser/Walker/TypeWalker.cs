namespace Parser.Walker
{
	using Parser.Item;
	using Parser.Relative;

	/// <summary>
	/// get the REAL type of sql, so it should be
	/// prior to DatasourceWalker
	///
	/// This is a core function calling the main SqlWalker
	/// but do not care about Result of sql.
	/// </summary>
	internal class TypeWalker:SqlWalker
	{
		private MetaData meta;
		
		public TypeWalker(MetaData meta)
		{
			this.meta = meta;
		}
		
		
		protected override MatheOperator count(bool all, MatheOperator m)
		{
			// COUNT is always INTEGER, whatever its argument.
			return TypeInfo.INTEGER;
		}
		
		
		protected override MatheOperator sum(bool all, MatheOperator m)
		{
			// SUM, AVG, MIN and MAX keep their argument's type.
			return m;
		}
		
		
		protected override MatheOperator avg(bool all, MatheOperator m)
		{
			return m;
		}
		
		
		protected override MatheOperator min(bool all, MatheOperator m)
		{
			return m;
		}
		
		
		protected override MatheOperator max(bool all, MatheOperator m)
		{
			return m;
		}
		
		
		protected override MatheOperator evaluate(string column)
		{
			// Column types outside the four known codes map to UNDEF.
			switch (meta.getColumnType(column))
			{
				case DataItem.DT_INTEGER: 
					return TypeInfo.INTEGER;
				
				case DataItem.DT_REAL: 
					return TypeInfo.REAL;
				
				case DataItem.DT_NULL: 
					return TypeInfo.NULL;
				
				case DataItem.DT_STRING: 
					return TypeInfo.STRING;


				default: 
					return TypeInfo.UNDEF;

			}
		}


		protected override MatheOperator makeInt(int i)
		{
			return TypeInfo.INTEGER;
		}
		
		
		protected override MatheOperator makeFloat(float f)
		{
			return TypeInfo.REAL;
		}

		protected override MatheOperator makeNull()
		{
			return TypeInfo.NULL;
		}

		protected override MatheOperator makeString(string text, string delim)
		{
			return TypeInfo.STRING;
		}

	}
}
