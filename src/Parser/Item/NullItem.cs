namespace Parser.Item
{
	/// <summary>
	/// Stands for SQL NULL: every comparison is false, arithmetic yields this same NullItem, and
	/// all instances are equal to each other.
	/// </summary>
	internal class NullItem:DataItem
	{
		public NullItem():base()
		{
		}
		
		
		public override int getItemType()
		{
			return DataItem.DT_NULL;
		}

		public override bool isNull()
		{
			return true;
		}
		
		/// <summary>
		/// Ordering treats NULL as equal to anything, while eq and ne below both report false.
		/// </summary>
		public override int comparition(DataItem item)
		{
			return 0;
		}
		
		/// <summary>
		/// Both eq and ne are false, so a NULL operand never satisfies any comparison.
		/// </summary>
		public override bool eq(MatheOperator item)
		{
			return false;
		}
		
		public override bool ne(MatheOperator item)
		{
			return false;
		}
		
		public override bool lt(MatheOperator item)
		{
			return false;
		}
		
		public override bool le(MatheOperator item)
		{
			return false;
		}
		
		public override bool gt(MatheOperator item)
		{
			return false;
		}
		
		public override bool ge(MatheOperator item)
		{
			return false;
		}
		/// <param name="item"> another match operator
		/// </param>
		/// <returns> this
		/// </returns>
		
		public override MatheOperator plus(MatheOperator item)
		{
			// Returning this makes NULL spread through a whole arithmetic expression.
			return this;
		}
		
		///<summary> 
		///This is SQL.
		///No NullItem exist. If null typed, unknow error occured or no data founded.
		///Stoping the warped expression.
		///</summary>
		///<param name="item"> another match operator
		/// </param>
		/// <returns> this
		/// </returns>
		public override MatheOperator minus(MatheOperator item)
		{
			return this;
		}
		
		/// <param name="item"> another match operator
		/// </param>
		/// <returns> this
		/// </returns>
		public override MatheOperator star(MatheOperator item)
		{
			return this;
		}
		
		/// <param name="item"> another match operator
		/// </param>
		/// <returns> this
		/// </returns>
		public override MatheOperator div(MatheOperator item)
		{
			return this;
		}
		
		/// <returns> this
		/// </returns>
		public override MatheOperator negate()
		{
			return this;
		}
		
		/// <returns> this
		/// </returns>
		public override DataItem evaluate()
		{
			return this;
		}

		public override string ToString()
		{
			return "";
		}

		/// <summary>
		/// Any two NullItems are equal, so distinct() keeps at most one of them.
		/// </summary>
		public override bool Equals(object obj)
		{
			if(obj is NullItem)
				return true;
			return false;
		}

		public override int GetHashCode()
		{
			// A fixed hash keeps all NullItems in one bucket, matching Equals.
			return -1;
		}
	}
}
