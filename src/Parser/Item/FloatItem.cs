/*
 * Holds a float real value and does ordering and arithmetic with integer or real operands by
 * widening integers to float; a NULL operand passes through arithmetic unchanged.
 */
namespace Parser.Item
{
	using System.Globalization;

	/// <summary>
	/// A real value.
	/// </summary>
	internal class FloatItem : DataItem
	{
		private float value;

		public FloatItem(float value)
		{
			this.value = value;
		}

		public float floatValue()
		{
			return value;
		}

		public override int getItemType()
		{
			return DataItem.DT_REAL;
		}

		private static float number(DataItem item)
		{
			// An integer operand is widened, so comparing 2.5 with the integer 3 compares 2.5 with
			// 3.0.
			if (item is IntegerItem)
				return ((IntegerItem) item).intValue();
			return ((FloatItem) item).floatValue();
		}

		public override int comparition(DataItem item)
		{
			float other = number(item);
			return value < other ? -1 : value == other ? 0 : 1;
		}

		internal override MatheOperator arith(MatheOperator m, char op)
		{
			DataItem item = (DataItem) m;
			// Arithmetic with NULL returns that NULL operand itself, so NULL + 1.5 is NULL.
			if (item.isNull())
				return item;
			float other = number(item);
			switch (op)
			{
				case '+':
					return new FloatItem(value + other);
				case '-':
					return new FloatItem(value - other);
				case '*':
					return new FloatItem(value * other);
				// Takes '/' and any other operator; float division by zero gives infinity or NaN,
				// not an exception.
				default:
					return new FloatItem(value / other);
			}
		}

		public override MatheOperator negate()
		{
			return new FloatItem(-value);
		}

		public override DataItem evaluate()
		{
			return this;
		}

		public override string ToString()
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		public override bool Equals(object obj)
		{
			// Equality goes through eq, so a real equals an integer of the same value, 2.0 and 2,
			// and never equals NULL.
			return (obj is IntegerItem || obj is FloatItem) && eq((DataItem) obj);
		}

		public override int GetHashCode()
		{
			return value.GetHashCode();
		}
	}
}
