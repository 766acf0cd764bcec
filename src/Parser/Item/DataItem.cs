namespace Parser.Item
{
	using System.Text;
	using System.Text.RegularExpressions;

	/// <summary>
	/// A single value of a column: NULL, integer, real or string.
	/// A comparison with a NULL operand is false.
	/// </summary>
	internal abstract class DataItem : MatheOperator
	{
		public const int DT_NULL = 0;
		public const int DT_INTEGER = 1;
		public const int DT_REAL = 2;
		public const int DT_STRING = 3;

		/// <summary>
		/// One of the DT_ constants above.
		/// </summary>
		public abstract int getItemType();

		/// <returns>-1, 0 or 1 as this item is less than, equal to or greater than item</returns>
		public abstract int comparition(DataItem item);

		public abstract DataItem evaluate();

		/// <param name="op">one of + - * /</param>
		internal virtual MatheOperator arith(MatheOperator m, char op)
		{
			// Kinds that take part in arithmetic override this; the rest throw.
			throw new System.NotSupportedException();
		}

		public virtual MatheOperator plus(MatheOperator m)
		{
			return arith(m, '+');
		}

		public virtual MatheOperator minus(MatheOperator m)
		{
			return arith(m, '-');
		}

		public virtual MatheOperator star(MatheOperator m)
		{
			return arith(m, '*');
		}

		public virtual MatheOperator div(MatheOperator m)
		{
			return arith(m, '/');
		}

		public abstract MatheOperator negate();

		public virtual bool isNull()
		{
			return false;
		}

		/// <summary>
		/// Only the right operand is checked here.
		/// </summary>
		private bool known(MatheOperator item)
		{
			return !item.isNull();
		}

		public virtual bool eq(MatheOperator item)
		{
			return known(item) && comparition((DataItem) item) == 0;
		}

		public virtual bool ne(MatheOperator item)
		{
			return known(item) && comparition((DataItem) item) != 0;
		}

		public virtual bool lt(MatheOperator item)
		{
			return known(item) && comparition((DataItem) item) < 0;
		}

		public virtual bool le(MatheOperator item)
		{
			return known(item) && comparition((DataItem) item) <= 0;
		}

		public virtual bool gt(MatheOperator item)
		{
			return known(item) && comparition((DataItem) item) > 0;
		}

		public virtual bool ge(MatheOperator item)
		{
			return known(item) && comparition((DataItem) item) >= 0;
		}

		/// <param name="item">the pattern: % any run, _ one character</param>
		/// <param name="literal">the escape character, or null</param>
		/// <param name="neg">true for NOT LIKE</param>
		public bool like(MatheOperator item, MatheOperator literal, bool neg)
		{
			if (isNull() || item.isNull())
				return false;
			string pattern = item.ToString();
			// With no escape the empty string never equals a one-character c, so no character acts
			// as an escape.
			string escape = literal == null ? "" : literal.ToString();
			StringBuilder regex = new StringBuilder("^");
			for (int i = 0; i < pattern.Length; i++)
			{
				string c = pattern.Substring(i, 1);
				// An escaped character is always literal. An escape as the last character is read
				// as an ordinary pattern character. Example: pattern "a\_%" with escape "\" gives
				// ^a_.*$.
				if (c == escape && i + 1 < pattern.Length)
					regex.Append(Regex.Escape(pattern.Substring(++i, 1)));
				else if (c == "%")
					regex.Append(".*");
				else if (c == "_")
					regex.Append(".");
				else
					regex.Append(Regex.Escape(c));
			}
			// Singleline lets "." and ".*" cross newlines. Both sides are compared as text, so 12
			// LIKE '1%' is true. The != neg inverts the match for NOT LIKE.
			return Regex.IsMatch(ToString(), regex.Append("$").ToString(), RegexOptions.Singleline) != neg;
		}
	}
}
