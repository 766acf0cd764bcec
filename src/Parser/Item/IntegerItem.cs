/*
 * Holds an int value; between two integers arithmetic and comparison stay integral, while a real
 * operand hands the work to FloatItem.
 */
namespace Parser.Item
{
	/// <summary>
	/// An integer value; with a real operand the arithmetic is real.
	/// </summary>
	internal class IntegerItem : DataItem
	{
		private int value;

		public IntegerItem(int value)
		{
			this.value = value;
		}

		public int intValue()
		{
			return value;
		}

		public override int getItemType()
		{
			return DataItem.DT_INTEGER;
		}

		public override int comparition(DataItem item)
		{
			// Asks the real to compare itself with this integer and flips the sign: for 3 against
			// 2.5, 2.5 against 3 gives -1, flipped to 1.
			if (item is FloatItem)
				return -item.comparition(this);
			int other = ((IntegerItem) item).intValue();
			return value < other ? -1 : value == other ? 0 : 1;
		}

		internal override MatheOperator arith(MatheOperator m, char op)
		{
			DataItem item = (DataItem) m;
			if (item.isNull())
				return item;
			// Widens this value first, so 3 / 2.0 gives the real 1.5 while 3 / 2 below gives 1.
			if (item is FloatItem)
				return new FloatItem(value).arith(item, op);
			int other = ((IntegerItem) item).intValue();
			switch (op)
			{
				case '+':
					return new IntegerItem(value + other);
				case '-':
					return new IntegerItem(value - other);
				case '*':
					return new IntegerItem(value * other);
				// Integer division truncates toward zero, so -7 / 2 gives -3; a zero divisor
				// throws DivideByZeroException.
				default:
					return new IntegerItem(value / other);
			}
		}

		public override MatheOperator negate()
		{
			return new IntegerItem(-value);
		}

		public override DataItem evaluate()
		{
			return this;
		}

		public override string ToString()
		{
			return value.ToString();
		}

		public override bool Equals(object obj)
		{
			return (obj is IntegerItem || obj is FloatItem) && eq((DataItem) obj);
		}

		public override int GetHashCode()
		{
			// Hashes as a float so that values Equals joins, such as 2 and 2.0, get the same hash.
			return ((float) value).GetHashCode();
		}
	}
}
