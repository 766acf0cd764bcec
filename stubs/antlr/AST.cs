// Stand-in for the ANTLR 2 C# runtime, which no package registry serves: only the tree node
// interface, one node class and the two exceptions that the SQL front end uses.
using System;

namespace antlr.collections
{
	/// <summary>
	/// A node of a syntax tree: its type, its text, its first child and its next sibling.
	/// </summary>
	public interface AST
	{
		int Type { get; }
		string getText();
		AST getFirstChild();
		AST getNextSibling();
		void setNextSibling(AST node);
		void addChild(AST node);
	}
}

namespace antlr
{
	using antlr.collections;

	public class CommonAST : AST
	{
		private int type;
		private string text;
		private AST firstChild;
		private AST nextSibling;

		public CommonAST(int type, string text)
		{
			this.type = type;
			this.text = text;
		}

		public int Type
		{
			get { return type; }
		}

		public string getText()
		{
			return text;
		}

		public AST getFirstChild()
		{
			return firstChild;
		}

		public AST getNextSibling()
		{
			return nextSibling;
		}

		public void setNextSibling(AST node)
		{
			nextSibling = node;
		}

		/// <summary>
		/// Appends a node after the last child.
		/// </summary>
		public void addChild(AST node)
		{
			if (firstChild == null)
			{
				firstChild = node;
				return;
			}
			AST last = firstChild;
			while (last.getNextSibling() != null)
				last = last.getNextSibling();
			last.setNextSibling(node);
		}
	}

	/// <summary>A syntax error.</summary>
	public class RecognitionException : Exception
	{
		public RecognitionException(string message) : base(message)
		{
		}
	}

	/// <summary>A character that the lexer can't read.</summary>
	public class TokenStreamException : Exception
	{
		public TokenStreamException(string message) : base(message)
		{
		}
	}
}
