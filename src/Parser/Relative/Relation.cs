/*
 * Each query clause maps one relation to a new one: from loads tuples through FromWalker, where
 * filters tuples, groupby partitions them, having filters the groups, select evaluates the select
 * list over tuples or groups, and orderby sorts the selected rows. The fields grouping and groups
 * carry GROUP BY state from groupby through having to select. select fills sources, and orderby
 * reads one source for each result tuple, so orderby must follow select.
 */
namespace Parser.Relative
{
	using System;

	using antlr;
	using antlr.collections;
	using Parser.Item;
	using Parser.Source;
	using Parser.Util;
	using Parser.Walker;

	/// <summary>
	/// A table of tuples that each clause of the query turns into the next one.
	/// </summary>
	internal class Relation
	{
		private TupleList tuples;
		private MetaData meta;
		// the groups (Group) after GROUP BY, or null
		private List groups;
		/// <summary>
		/// The group by expressions with their heads, which local uses to rewrite later trees; null
		/// where there was no GROUP BY.
		/// </summary>
		private GroupList grouping;
		// for each tuple of a result, the Tuple or Group it was selected from
		private List sources = new ArrayList();

		public Relation(TupleList tuples)
		{
			this.tuples = tuples;
			this.meta = (MetaData) tuples.GetMetaData();
		}

		public static Relation from(DataSource source, AST tree)
		{
			return new FromWalker(source).from(tree);
		}

		public TupleList getResultSet()
		{
			return tuples;
		}

		public MetaData getMetaData()
		{
			return meta;
		}

		public Relation where(AST tree)
		{
			TupleList result = new TupleList(meta);
			TupleWalker walker = new TupleWalker();
			Iterator it = tuples.values();
			while (it.hasNext())
			{
				Tuple tup = (Tuple) it.next();
				walker.setTuple(tup);
				if (walker.where(tree))
					result.addTuple(tup);
			}
			return new Relation(result);
		}

		public Relation groupby(AST tree)
		{
			Relation r = new Relation(tuples);
			r.grouping = new GroupList();
			TypeWalker types = new TypeWalker(meta);
			for (AST head = tree.getFirstChild(); head != null; head = head.getNextSibling())
				r.grouping.addAST(head, types.arith_expr(head).getItemType());
			// the heads are columns of the grouped relation, for TypeWalker
			r.meta = new MetaData();
			for (int i = 0; i < meta.GetColumnCount(); i++)
				r.meta.add(meta.getName(i), meta.GetColumnType(i));
			Iterator it = r.grouping.heads();
			while (it.hasNext())
			{
				GroupHead head = (GroupHead) it.next();
				r.meta.add(head.getName(), head.getGroupType());
			}
			it = tuples.values();
			while (it.hasNext())
				r.grouping.insertTuple((Tuple) it.next());
			r.groups = new ArrayList();
			it = r.grouping.groups();
			while (it.hasNext())
				r.groups.add(it.next());
			return r;
		}

		/// <returns>the groups, all tuples as one group where there was no GROUP BY</returns>
		private List getGroups()
		{
			if (groups != null)
				return groups;
			List all = new ArrayList();
			// Without GROUP BY the whole relation, even an empty one, is one group, so SELECT
			// COUNT(*) over no tuples still yields one row holding 0.
			all.add(new Group(tuples));
			return all;
		}

		/// <returns>the tree with each group by expression in it named as its head</returns>
		private AST local(AST tree)
		{
			return grouping == null ? tree : TreeTailor.replace(tree, grouping);
		}

		public Relation having(AST tree)
		{
			Relation r = new Relation(tuples);
			r.meta = meta;
			r.grouping = grouping;
			// Setting groups, even to an empty list, makes a later select treat the relation as
			// grouped; without GROUP BY the condition sees one whole group, so zero or one group
			// remains.
			r.groups = new ArrayList();
			AST condition = local(tree.getFirstChild());
			Iterator it = getGroups().iterator();
			while (it.hasNext())
			{
				Group g = (Group) it.next();
				if (new GroupWalker(g).logical_expr(condition))
					r.groups.add(g);
			}
			return r;
		}

		public Relation select(AST tree)
		{
			AST first = tree.getFirstChild();
			bool distinct = first.Type == SqlLexer.DISTINCT;
			if (distinct)
				first = first.getNextSibling();
			List columns = new ArrayList();
			MetaData tupleMeta = (MetaData) tuples.GetMetaData();
			// Expands * into the columns of the tuples' own MetaData, not meta, so after GROUP BY
			// the appended head columns stay out of it.
			for (int i = 0; first.Type == SqlLexer.ASTERISK && i < tupleMeta.GetColumnCount(); i++)
				columns.add(new CommonAST(SqlLexer.COLUMN, tupleMeta.getName(i)));
			for (AST column = first; column != null && column.Type != SqlLexer.ASTERISK; column = column.getNextSibling())
				columns.add(column);

			// A group function alone also groups: SELECT MAX(x) FROM t is evaluated once over the
			// whole relation and yields one row.
			bool grouped = groups != null || TreeTailor.hasGroupFunction(tree);
			MetaData result = new MetaData();
			List exprs = new ArrayList();
			TypeWalker types = new TypeWalker(meta);
			for (int i = 0; i < columns.size(); i++)
			{
				AST column = (AST) columns.get(i);
				AST expr = local(column);
				exprs.add(expr);
				int type = types.arith_expr(expr).getItemType();
				// A plain column keeps its full name, found through getColumnIndex, which throws
				// for an unknown or ambiguous name; any other expression is named by position, the
				// third one EXPR3.
				result.add(column.Type == SqlLexer.COLUMN ? meta.getName(meta.getColumnIndex(column.getText())) : "EXPR" + (i + 1), type);
			}

			Relation r = new Relation(new TupleList(result));
			List rows = new ArrayList();
			TupleWalker walker = new TupleWalker();
			Iterator it = grouped ? getGroups().iterator() : tuples.values();
			while (it.hasNext())
			{
				object source = it.next();
				ArrayList values = new ArrayList();
				// For a Group the cast gives null; the tuple walker is only read when the relation
				// is not grouped.
				walker.setTuple(source as Tuple);
				for (int i = 0; i < exprs.size(); i++)
				{
					AST expr = (AST) exprs.get(i);
					values.add(grouped ? new GroupWalker((Group) source).value(expr) : walker.arith_expr(expr));
				}
				Tuple tup = new Tuple(result, values);
				// DISTINCT checks each new row against every row kept so far through Tuple.Equals,
				// so the first of equal rows is kept along with its source.
				if (distinct && rows.contains(tup))
					continue;
				rows.add(tup);
				r.tuples.addTuple(tup);
				r.sources.add(source);
			}
			return r;
		}

		/// <summary>
		/// Sorts the result by its own columns: an integer names a column by position, 1 the first.
		/// </summary>
		public Relation orderby(AST order)
		{
			return orderby(order, null);
		}

		/// <summary>
		/// Sorts the result by the order expressions evaluated on the tuple or group
		/// of ro that each result tuple was selected from.
		/// </summary>
		public Relation orderby(AST order, Relation ro)
		{
			List exprs = new ArrayList();
			List desc = new ArrayList();
			for (AST key = order.getFirstChild(); key != null; key = key.getNextSibling())
			{
				// A DESC node follows its expression and marks the one added last.
				if (key.Type == SqlLexer.DESC)
					desc.add(exprs.get(exprs.size() - 1));
				else
					exprs.add(ro == null ? key : ro.local(key));
			}
			// n comes from sources, so only a relation made by select or orderby has rows to sort;
			// each key is computed once here, not in every comparison.
			int n = sources.size();
			Tuple[] rows = new Tuple[n];
			DataItem[,] keys = new DataItem[n, exprs.size()];
			int[] index = new int[n];
			Iterator it = tuples.values();
			for (int i = 0; i < n; i++)
			{
				rows[i] = (Tuple) it.next();
				index[i] = i;
				for (int j = 0; j < exprs.size(); j++)
					keys[i, j] = sortKey(rows[i], ro == null ? rows[i] : sources.get(i), (AST) exprs.get(j));
			}
			Array.Sort(index, delegate(int a, int b)
			{
				for (int j = 0; j < exprs.size(); j++)
				{
					int c = compare(keys[a, j], keys[b, j]);
					if (c != 0)
						return desc.contains(exprs.get(j)) ? -c : c;
				}
				// Ties fall back to the original position, which keeps equal rows in selected
				// order although Array.Sort itself is not stable.
				return a - b;
			});
			Relation r = new Relation(new TupleList(meta));
			foreach (int i in index)
			{
				r.tuples.addTuple(rows[i]);
				r.sources.add(sources.get(i));
			}
			return r;
		}

		private static DataItem sortKey(Tuple row, object source, AST expr)
		{
			// An integer key is a position in the result even when ro is given: ORDER BY 2 reads
			// getValue(1).
			if (expr.Type == SqlLexer.INT)
				return row.getValue(int.Parse(expr.getText()) - 1);
			if (source is Group)
				return new GroupWalker((Group) source).value(expr);
			return (DataItem) new TupleWalker((Tuple) source).arith_expr(expr);
		}

		/// <returns>the order of two keys, NULL first</returns>
		private static int compare(DataItem a, DataItem b)
		{
			if (a.isNull() || b.isNull())
				return (a.isNull() ? 0 : 1) - (b.isNull() ? 0 : 1);
			return a.comparition(b);
		}
	}
}
