/*
 * Evaluates parsed SQL expressions against one tuple. Column references are read from the current
 * tuple, and literals become integer, float, null or string items, while any aggregate or group
 * reference throws. One walker can be reused by calling setTuple before each evaluation, and where
 * evaluates a WHERE tree through its first child.
 */
using antlr.collections;
using antlr;
using Parser.Util;
using Parser.Relative;
using Parser.Item;

namespace Parser.Walker
{
	/// <summary>
	/// Summary description for TupleWalker.
	/// </summary>
	class TupleWalker: SqlWalker
	{	
		private Tuple source;

		public TupleWalker()
		{
		}

		public TupleWalker(Tuple tup){
			source = tup;
		}

		/// <summary>
		/// Must be called before evaluating when the no-argument constructor was used, or evaluate
		/// dereferences a null tuple.
		/// </summary>
		public void setTuple(Tuple tup){
			source = tup;
		}
		
		protected override MatheOperator count(bool all, Item.MatheOperator expr)
		{
			throw new SQLException("Group function not allowed here");
		}

		protected override MatheOperator sum(bool all, Item.MatheOperator expr)
		{
			throw new SQLException("Group function not allowed here");
		}

		protected override MatheOperator avg(bool all, Item.MatheOperator expr)
		{
			throw new SQLException("Group function not allowed here");
		}

		protected override MatheOperator min(bool all, Item.MatheOperator expr)
		{
			throw new SQLException("Group function not allowed here");
		}

		protected override MatheOperator max(bool all, Item.MatheOperator expr)
		{
			throw new SQLException("Group function not allowed here");
		}

		protected override Item.MatheOperator groupID(string gID) {
			throw new SQLException("Group function not allowed here");
		}

		protected override MatheOperator evaluate(string column)
		{
			return source.getValue(column);
		}

		protected override MatheOperator makeInt(int i)
		{
			return new IntegerItem(i);
		}
		protected override MatheOperator makeFloat(float f)
		{
			return new FloatItem(f);
		}
		protected override MatheOperator makeNull()
		{
			return new NullItem();
		}
		protected override MatheOperator makeString(string text, string delim)
		{
			// A null delimiter falls back to the one-argument StringItem constructor.
			if(delim != null)
				return new StringItem(text,delim);
			else
				return new StringItem(text);
		}

		public bool where(AST tree)
		{
			return  this.logical_expr(tree.getFirstChild());
		}
	}
}
