/*
 * Recursively evaluates syntax trees: arith_expr turns an expression into a MatheOperator and
 * logical_expr turns a condition into a bool, each calling the operands' own plus, eq, like and so
 * on. Leaves and group functions go to the abstract methods, so the same walk yields a row's value
 * or a group's vector, depending on the subclass.
 */
namespace Parser.Walker
{
	using System.Globalization;

	using antlr.collections;
	using Parser.Item;
	using Parser.Relative;

	/// <summary>
	/// Walks the expressions and conditions of the syntax tree. What a column, a literal
	/// and a group function give is left to the walker that extends it.
	/// </summary>
	internal abstract class SqlWalker
	{
		protected abstract MatheOperator count(bool all, MatheOperator m);

		protected abstract MatheOperator sum(bool all, MatheOperator m);

		protected abstract MatheOperator avg(bool all, MatheOperator m);

		protected abstract MatheOperator min(bool all, MatheOperator m);

		protected abstract MatheOperator max(bool all, MatheOperator m);

		protected abstract MatheOperator evaluate(string column);

		protected abstract MatheOperator makeInt(int i);

		protected abstract MatheOperator makeFloat(float f);

		protected abstract MatheOperator makeNull();

		protected abstract MatheOperator makeString(string text, string delim);

		/// <param name="gID">name of a group by expression</param>
		/// <returns>value of that expression, read as a column</returns>
		protected virtual MatheOperator groupID(string gID)
		{
			return evaluate(gID);
		}

		private MatheOperator function(AST tree)
		{
			AST arg = tree.getFirstChild();
			// Only DISTINCT clears all; an explicit ALL is skipped and acts like the default.
			bool all = arg.Type != SqlLexer.DISTINCT;
			if (arg.Type == SqlLexer.DISTINCT || arg.Type == SqlLexer.ALL)
				arg = arg.getNextSibling();
			// An asterisk gives no argument, so COUNT(*) reaches count with m null.
			MatheOperator m = arg.Type == SqlLexer.ASTERISK ? null : arith_expr(arg);
			switch (tree.Type)
			{
				case SqlLexer.COUNT:
					return count(all, m);
				case SqlLexer.SUM:
					return sum(all, m);
				case SqlLexer.AVG:
					return avg(all, m);
				case SqlLexer.MIN:
					return min(all, m);
				// Only the five group function types reach this method, so the default case is
				// MAX.
				default:
					return max(all, m);
			}
		}

		public MatheOperator arith_expr(AST tree)
		{
			AST left = tree.getFirstChild();
			switch (tree.Type)
			{
				case SqlLexer.PLUS:
					return arith_expr(left).plus(arith_expr(left.getNextSibling()));
				case SqlLexer.MINUS:
					return arith_expr(left).minus(arith_expr(left.getNextSibling()));
				case SqlLexer.STAR:
					return arith_expr(left).star(arith_expr(left.getNextSibling()));
				case SqlLexer.DIV:
					return arith_expr(left).div(arith_expr(left.getNextSibling()));
				case SqlLexer.UNARY_MINUS:
					return arith_expr(left).negate();
				case SqlLexer.INT:
					// int.Parse throws OverflowException for a literal beyond the int range.
					return makeInt(int.Parse(tree.getText()));
				case SqlLexer.REAL:
					// The invariant culture reads '.' as the decimal point whatever the machine's
					// locale is.
					return makeFloat(float.Parse(tree.getText(), CultureInfo.InvariantCulture));
				case SqlLexer.STRING:
					return makeString(tree.getText(), null);
				case SqlLexer.NULL:
					return makeNull();
				case SqlLexer.COLUMN:
					return evaluate(tree.getText());
				case SqlLexer.GROUPID:
					return groupID(tree.getText());
				case SqlLexer.COUNT:
				case SqlLexer.SUM:
				case SqlLexer.AVG:
				case SqlLexer.MIN:
				case SqlLexer.MAX:
					return function(tree);
				default:
					throw new SQLException("Not an expression: " + tree.getText());
			}
		}

		public bool logical_expr(AST tree)
		{
			AST left = tree.getFirstChild();
			switch (tree.Type)
			{
				case SqlLexer.OR:
					// OR and AND short-circuit, so the right condition is not evaluated once the
					// left one decides the result.
					return logical_expr(left) || logical_expr(left.getNextSibling());
				case SqlLexer.AND:
					return logical_expr(left) && logical_expr(left.getNextSibling());
				case SqlLexer.NOT:
					// Conditions are two-valued: a comparison with NULL is false, so NOT (x =
					// NULL) is true.
					return !logical_expr(left);
				case SqlLexer.EQ:
					return arith_expr(left).eq(arith_expr(left.getNextSibling()));
				case SqlLexer.NE:
					return arith_expr(left).ne(arith_expr(left.getNextSibling()));
				case SqlLexer.LT:
					return arith_expr(left).lt(arith_expr(left.getNextSibling()));
				case SqlLexer.LE:
					return arith_expr(left).le(arith_expr(left.getNextSibling()));
				case SqlLexer.GT:
					return arith_expr(left).gt(arith_expr(left.getNextSibling()));
				case SqlLexer.GE:
					return arith_expr(left).ge(arith_expr(left.getNextSibling()));
				case SqlLexer.LIKE:
				case SqlLexer.NOT_LIKE:
					AST pattern = left.getNextSibling();
					// The escape expression is an optional third child; without it like gets null.
					AST escape = pattern.getNextSibling();
					return arith_expr(left).like(arith_expr(pattern),
						escape == null ? null : arith_expr(escape), tree.Type == SqlLexer.NOT_LIKE);
				default:
					throw new SQLException("Not a condition: " + tree.getText());
			}
		}
	}
}
