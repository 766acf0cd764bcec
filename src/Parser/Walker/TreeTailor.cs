namespace Parser.Walker
{
	using antlr;
	using antlr.collections;
	using Parser.Relative;
	using Parser.Util;

	/// <summary>
	/// Finds and rewrites parts of the syntax tree.
	/// </summary>
	internal class TreeTailor
	{
		/// <returns>the child of root with that token type, or null</returns>
		public static AST getSubTree(AST root, int type)
		{
			AST tree = root.getFirstChild();
			while (tree != null && tree.Type != type)
				tree = tree.getNextSibling();
			return tree;
		}

		/// <returns>Section.Table of a node of FROM</returns>
		public static string getTableName(AST tree)
		{
			return tree.getText();
		}

		/// <returns>true when the tree holds COUNT, SUM, AVG, MIN or MAX</returns>
		public static bool hasGroupFunction(AST tree)
		{
			// This relies on COUNT through MAX being consecutive token types in SqlLexer.
			if (tree.Type >= SqlLexer.COUNT && tree.Type <= SqlLexer.MAX)
				return true;
			for (AST child = tree.getFirstChild(); child != null; child = child.getNextSibling())
			{
				if (hasGroupFunction(child))
					return true;
			}
			return false;
		}

		/// <returns>true when both subtrees have the same types and texts</returns>
		private static bool equal(AST a, AST b)
		{
			// Text is compared ignoring case, so "vendor" matches a GROUP BY of "Vendor".
			if (a.Type != b.Type || string.Compare(a.getText(), b.getText(), true) != 0)
				return false;
			AST x = a.getFirstChild();
			AST y = b.getFirstChild();
			for (; x != null && y != null; x = x.getNextSibling(), y = y.getNextSibling())
			{
				if (!equal(x, y))
					return false;
			}
			// After the loop at least one is null; they are equal only when both are, that is,
			// when the child counts match.
			return x == y;
		}

		/// <summary>
		/// Copies a tree, putting a GROUPID node named after the head in place of
		/// each subtree equal to a group by expression outside a group function,
		/// whose argument runs over the rows of the group.
		/// </summary>
		public static AST replace(AST tree, GroupList groups)
		{
			if (tree.Type >= SqlLexer.COUNT && tree.Type <= SqlLexer.MAX)
				groups = new GroupList();
			Iterator it = groups.heads();
			while (it.hasNext())
			{
				GroupHead head = (GroupHead) it.next();
				if (equal(tree, head.getAST()))
					return new CommonAST(SqlLexer.GROUPID, head.getName());
			}
			// A new node is built, so the input tree is left unchanged.
			AST copy = new CommonAST(tree.Type, tree.getText());
			for (AST child = tree.getFirstChild(); child != null; child = child.getNextSibling())
				copy.addChild(replace(child, groups));
			return copy;
		}
	}
}
