/*
 * Relation's having, select and orderby make one walker for each group. SqlWalker walks the tree
 * and calls these overrides for leaves and group functions, and each group function collapses its
 * argument's slice into one item. value then returns the group's single item, or throws when the
 * expression's state shows it does not have exactly one value per group.
 */
namespace Parser.Walker
{
	using System;

	using antlr.collections;
	using Parser.Item;
	using Parser.Relative;
	using Parser.Util;

	/// <summary>
	/// Evaluates expressions over one group in DataVectors: a column is the group's
	/// slice (state 0), a literal or a group by expression one item (state -1),
	/// a group function one item of state one above its argument.
	/// </summary>
	internal class GroupWalker : SqlWalker
	{
		private Group group;

		public GroupWalker(Group g)
		{
			group = g;
		}

		private static DataVector single(DataItem item, int state)
		{
			return new DataVector(new DataItem[] { item }, state, item.getItemType());
		}

		private static DataVector function(MatheOperator m, DataItem result)
		{
			// A constant counts as state 0 here, so COUNT(1) and COUNT(x) both give state 1, while
			// SUM(SUM(x)) gives 2.
			return single(result, Math.Max(((DataVector) m).getState(), 0) + 1);
		}

		/// <returns>items of the vector that are not NULL, distinct unless all</returns>
		private static DataItem[] values(bool all, MatheOperator m)
		{
			List list = new ArrayList();
			foreach (DataItem item in ((DataVector) m).vectorValue())
			{
				if (!item.isNull())
					list.add(item);
			}
			DataItem[] items = new DataItem[list.size()];
			Array.Copy(list.toArray(), items, items.Length);
			return Helper.distinct(all, items);
		}

		protected override MatheOperator count(bool all, MatheOperator m)
		{
			if (m == null)
				return single(new IntegerItem(group.getTuples().size()), 1);
			return function(m, new IntegerItem(values(all, m).Length));
		}

		protected override MatheOperator sum(bool all, MatheOperator m)
		{
			return function(m, Helper.sum(values(all, m)));
		}

		protected override MatheOperator avg(bool all, MatheOperator m)
		{
			DataItem[] items = values(all, m);
			DataItem total = Helper.sum(items);
			// The sum and the count use the same non-NULL items; integer items divide integrally,
			// so the AVG of 1 and 2 gives 1, and an empty group keeps the sum undivided.
			if (items.Length > 0)
				total = (DataItem) total.div(new IntegerItem(items.Length));
			return function(m, total);
		}

		protected override MatheOperator min(bool all, MatheOperator m)
		{
			return function(m, Helper.min(values(all, m)));
		}

		protected override MatheOperator max(bool all, MatheOperator m)
		{
			return function(m, Helper.max(values(all, m)));
		}

		protected override MatheOperator groupID(string gID)
		{
			// A group by expression, rewritten to a GROUPID node, has one value for the whole
			// group, so it may stand outside a group function.
			return single(group.getValue(gID), -1);
		}

		protected override MatheOperator evaluate(string column)
		{
			return group.getTuples().getSlice(column);
		}

		protected override MatheOperator makeInt(int i)
		{
			return single(new IntegerItem(i), -1);
		}

		protected override MatheOperator makeFloat(float f)
		{
			return single(new FloatItem(f), -1);
		}

		protected override MatheOperator makeNull()
		{
			return single(new NullItem(), -1);
		}

		protected override MatheOperator makeString(string text, string delim)
		{
			return single(new StringItem(text), -1);
		}

		/// <returns>the group's single value of the expression</returns>
		public DataItem value(AST tree)
		{
			DataVector vec = (DataVector) arith_expr(tree);
			// State 0 is a bare column outside any group function; a state above 1 is a group
			// function nested inside another.
			if (vec.getState() == 0)
				throw new SQLException(ErrorMap.SQL_002.getMessage(), ErrorMap.SQL_002.getError());
			if (vec.getState() > 1)
				throw new SQLException(ErrorMap.SQL_003.getMessage(), ErrorMap.SQL_003.getError());
			return vec.vectorValue()[0];
		}
	}
}
