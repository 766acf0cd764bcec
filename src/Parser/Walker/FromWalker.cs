/*
 * Builds the relation for a FROM clause: table names come from the children of the AST node, the
 * data source supplies a provider per table, and every non-null relation becomes one factor of a
 * TupleList whose rows are the cross product of their result sets. Column metadata is merged into
 * one map keyed by column name, numbered in table order. A column name found in two tables raises
 * SQLException.
 */
namespace Parser.Walker
{
	using System;
	using System.Collections;
	
	using antlr.collections;
	using Parser.Item;
	using Parser.Relative;
	using Parser.Source;
	using Parser.Util;

	/// <summary>
	/// Only fill the MetaData of Relation
	/// to be returned.
	/// 
	/// Do not cares about count of records.
	/// </summary>
	internal class FromWalker
	{
		
		private DataSource source;
		
		public FromWalker(DataSource ds)
		{
			this.source = ds;
		}


		private static void  checkName(Hashtable map, string name)
		{
			if (map[name] != null)
			{
				throw new SQLException("Ambiouse column name");
			}
		}

		private static void  putMap(Hashtable map, MetaData m)
		{
			//normal mapping
			for (int i = 0; i < m.GetColumnCount(); i++)
			{
				string name = m.getName(i);
				checkName(map, name);
				// The position is map.Count before insertion, so tables with 2 and 3 columns get
				// positions 0-1 and 2-4, matching the factor-by-factor column layout of the
				// combined rows.
				map[m.getName(i)] = new HeadInfo(m.getName(i), m.GetColumnType(i), map.Count);
			}
		}

		private static MetaData xmMetaData(List relations)
		{
			// Case-insensitive keys, so "ID" and "id" from different tables collide in checkName.
			Hashtable map = new Hashtable(
				CaseInsensitiveHashCodeProvider.Default, 
				CaseInsensitiveComparer.Default);
			Iterator it = relations.iterator();
			while (it.hasNext())
			{
				MetaData m = ((Relation) it.next()).getMetaData();
				putMap(map, m);
			}
			return new MetaData(map);
		}

		private Relation xmRelation(List relations)
		{
			MetaData metadata = xmMetaData(relations);
			List factors = new Parser.Util.ArrayList();
			Iterator it = relations.iterator();
			while (it.hasNext())
			{
				Relation rel = (Relation) it.next();
				factors.add(rel.getResultSet());
			}

			TupleList resultSet = new TupleList(metadata, factors);

			return new Relation(resultSet);
		}

		private Relation mutil(List tables)
		{
			List relations = new LinkedList();		// Relation
			Iterator it = source.GetProviders(tables).iterator();
			while (it.hasNext())
			{
				IProvider provider = (IProvider) it.next();
				Relation from = provider.GetRelation();
				// Providers that return no relation are skipped and add no columns or factor.
				if (from != null)
				{
					relations.add(from);
				}
			}
			return this.xmRelation(relations);

		}

		public Relation from(AST tree)
		{
			List tables = new Parser.Util.ArrayList();
			// The table references are the children of the node passed in, read in sibling order.
			tree = tree.getFirstChild();
			for (; tree != null; tree = tree.getNextSibling())
			{
				tables.add(TreeTailor.getTableName(tree));
			}
			return this.mutil(tables);
		}
	}
}
