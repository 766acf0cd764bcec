/*
 * Wraps a string as a data item that can be compared, tested for equality and hashed, but not used
 * in arithmetic: every arithmetic operator and negate throws NotSupportedException. Comparison
 * evaluates the other item and casts the result to StringItem, so comparing with a non-string item
 * fails with an InvalidCastException. Equality goes through the inherited eq, and hashing uses the
 * wrapped string.
 */
namespace Parser.Item
{
	using System;
	
	internal class StringItem:DataItem
	{
		private string value;
		
		public StringItem(string value)
		{
			this.value = value;
		}

		/// <summary>
		/// Removes every character that appears in delim: Split breaks on each of them and the
		/// pieces are joined again, e.g. value "'ab'" with delim "'" splits into "", "ab", "" and
		/// stores "ab".
		/// </summary>
		public StringItem(string value, string delim)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			string[] v2 = value.Split(delim.ToCharArray());
			// The loop body is empty; each piece is appended in the increment step.
			for (int i = 0; i < v2.Length; sb.Append(v2[i++])) ;
			this.value = sb.ToString();
		}
		
		public override int getItemType()
		{
			return DataItem.DT_STRING;
		}
		
		public override int comparition(DataItem item)
		{
			string tmp = ((StringItem) item.evaluate()).stringValue();
			int comp = value.CompareTo(tmp);
			if (comp == 0)
				return 0;
			// The sign of CompareTo is reduced to exactly -1, 0 or 1.
			return (comp > 0)?1:- 1;
		}
		
		public override MatheOperator plus(MatheOperator item)
		{
			throw new System.NotSupportedException("can not add tow string");
		}
		
		public override MatheOperator minus(MatheOperator item)
		{
			throw new System.NotSupportedException("can not minus tow string");
		}
		
		public override MatheOperator star(MatheOperator item)
		{
			throw new System.NotSupportedException("can not multi tow string");
		}
		
		public override MatheOperator div(MatheOperator item)
		{
			throw new System.NotSupportedException("can not div tow string");
		}
		
		public override MatheOperator negate()
		{
			throw new System.NotSupportedException("string can not be negate");
		}
		
		public override DataItem evaluate()
		{
			return this;
		}
		
		public override System.String ToString()
		{
			return value;
		}
		
		public System.String stringValue()
		{
			return value;
		}

		public override bool Equals(object obj)
		{
			StringItem m = obj as StringItem;
			// A null or non-StringItem argument gives false without calling eq.
			return m != null && this.eq(m);
		}

		public override int GetHashCode()
		{
			return this.stringValue().GetHashCode();
		}

	}
}
