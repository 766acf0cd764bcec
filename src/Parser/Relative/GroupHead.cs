namespace Parser.Relative
{
	using antlr.collections;
	
	/// <summary>
	/// a AST adapter
	/// to record AST and its property.
	/// </summary>
	internal class GroupHead
	{
		/// <returns> the actual AST tree of Group function
		/// </returns>
		public AST getAST()
		{
			return groupAST;
		}
		
		/// <returns> corresponding to getAST().getText()
		/// </returns>
		public string getName()
		{
			return astName;
		}
		
		
		/// <returns> either AST.COUNT, AST.SUM, AST.AVG,
		/// AST.MIN, AST.MAX.
		/// </returns>
		public int getGroupType()
		{
			return type;
		}
		
		
		/// <param name="tree">the AST of this grouping item
		/// </param>
		/// <param name="name">the actual name(AST.getText())
		/// </param>
		/// <param name="type">the expression type
		/// should be number for COUNT(*) or REAL for SUM(expr)
		/// </param>
		public GroupHead(AST tree, string name, int type)
		{
			groupAST = tree;
			astName = name;
			this.type = type;
		}
		
		
		
		private AST groupAST;
		private string astName;
		/// <summary>
		/// Starts at -1, but the only constructor always overwrites it.
		/// </summary>
		private int type = - 1;
	}
}
