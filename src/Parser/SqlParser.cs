/*
 * Builds a syntax tree by recursive descent with one token of lookahead held in token. start_rule
 * must run before getAST, which else returns null; it reads the clauses in a fixed order and then
 * requires EOF, so trailing text is an error. Expression rules call each other from loosest to
 * tightest binding: condition, andCondition, notCondition, predicate, additive, term, unary,
 * primary.
 */
using antlr;
using antlr.collections;

namespace Parser
{
	/// <summary>
	/// Recursive descent parser of the SELECT statement. getAST() gives a root whose
	/// children are SELECT, FROM, then WHERE, GROUP BY, HAVING and ORDER BY where present.
	/// </summary>
	internal class SqlParser
	{
		private SqlLexer lexer;
		private AST token;
		private AST root;

		public SqlParser(SqlLexer lexer)
		{
			this.lexer = lexer;
		}

		public AST getAST()
		{
			return root;
		}

		/// <summary>
		/// Returns the consumed token itself, which callers use as a tree node; the error shows the
		/// unexpected token's text, "end of query" at EOF.
		/// </summary>
		private AST match(int type)
		{
			if (token.Type != type)
				throw new RecognitionException("Syntax error near '" + token.getText() + "'");
			AST matched = token;
			token = lexer.nextToken();
			return matched;
		}

		private bool skip(int type)
		{
			if (token.Type != type)
				return false;
			match(type);
			return true;
		}

		private static AST tree(AST op, params AST[] children)
		{
			foreach (AST child in children)
				op.addChild(child);
			return op;
		}

		/// <summary>
		/// Dotted names become one string, e.g. s.t.c gives "s.t.c".
		/// </summary>
		private string name()
		{
			string name = match(SqlLexer.IDENT).getText();
			while (skip(SqlLexer.DOT))
				name += "." + match(SqlLexer.IDENT).getText();
			return name;
		}

		private void expressions(AST parent)
		{
			do
				parent.addChild(additive());
			while (skip(SqlLexer.COMMA));
		}

		public void start_rule()
		{
			token = lexer.nextToken();
			root = new CommonAST(SqlLexer.ROOT, "query");
			AST select = match(SqlLexer.SELECT);
			root.addChild(select);
			// DISTINCT is kept as the first child of SELECT; ALL is consumed and dropped, so
			// SELECT ALL and SELECT give the same tree.
			if (token.Type == SqlLexer.DISTINCT)
				select.addChild(match(SqlLexer.DISTINCT));
			else
				skip(SqlLexer.ALL);
			if (skip(SqlLexer.STAR))
				select.addChild(new CommonAST(SqlLexer.ASTERISK, "*"));
			else
				expressions(select);
			AST from = match(SqlLexer.FROM);
			root.addChild(from);
			do
				from.addChild(new CommonAST(SqlLexer.TABLE, name()));
			while (skip(SqlLexer.COMMA));
			if (token.Type == SqlLexer.WHERE)
				root.addChild(tree(match(SqlLexer.WHERE), condition()));
			if (token.Type == SqlLexer.GROUP)
			{
				AST group = match(SqlLexer.GROUP);
				match(SqlLexer.BY);
				expressions(group);
				root.addChild(group);
			}
			if (token.Type == SqlLexer.HAVING)
				root.addChild(tree(match(SqlLexer.HAVING), condition()));
			if (token.Type == SqlLexer.ORDER)
			{
				AST order = match(SqlLexer.ORDER);
				match(SqlLexer.BY);
				do
				{
					order.addChild(additive());
					// A DESC node follows its key when given; ASC is dropped, so an ascending key
					// has no DESC sibling after it.
					if (token.Type == SqlLexer.DESC)
						order.addChild(match(SqlLexer.DESC));
					else
						skip(SqlLexer.ASC);
				}
				while (skip(SqlLexer.COMMA));
				root.addChild(order);
			}
			match(SqlLexer.EOF);
		}

		private AST condition()
		{
			AST left = andCondition();
			// The loops build left-leaning trees and AND binds tighter than OR: x=1 OR y=2 AND z=3
			// gives OR(EQ(x,1), AND(EQ(y,2), EQ(z,3))).
			while (token.Type == SqlLexer.OR)
				left = tree(match(SqlLexer.OR), left, andCondition());
			return left;
		}

		private AST andCondition()
		{
			AST left = notCondition();
			while (token.Type == SqlLexer.AND)
				left = tree(match(SqlLexer.AND), left, notCondition());
			return left;
		}

		private AST notCondition()
		{
			if (token.Type != SqlLexer.NOT)
				return predicate();
			return tree(match(SqlLexer.NOT), notCondition());
		}

		private AST predicate()
		{
			AST left = additive();
			switch (token.Type)
			{
				case SqlLexer.EQ:
				case SqlLexer.NE:
				case SqlLexer.LT:
				case SqlLexer.LE:
				case SqlLexer.GT:
				case SqlLexer.GE:
					return tree(match(token.Type), left, additive());
				case SqlLexer.NOT:
				case SqlLexer.LIKE:
					// NOT is seen here only after an expression, as in a NOT LIKE b, and yields a
					// new NOT_LIKE node; otherwise the LIKE token, read before match moves on, is
					// the node. Children are left side, pattern and, after ESCAPE, the escape
					// expression.
					AST like = skip(SqlLexer.NOT) ? new CommonAST(SqlLexer.NOT_LIKE, "NOT LIKE") : token;
					match(SqlLexer.LIKE);
					tree(like, left, additive());
					if (skip(SqlLexer.ESCAPE))
						like.addChild(additive());
					return like;
				default:
					return left;
			}
		}

		private AST additive()
		{
			AST left = term();
			while (token.Type == SqlLexer.PLUS || token.Type == SqlLexer.MINUS)
				left = tree(match(token.Type), left, term());
			return left;
		}

		private AST term()
		{
			AST left = unary();
			while (token.Type == SqlLexer.STAR || token.Type == SqlLexer.DIV)
				left = tree(match(token.Type), left, unary());
			return left;
		}

		private AST unary()
		{
			if (!skip(SqlLexer.MINUS))
				return primary();
			return tree(new CommonAST(SqlLexer.UNARY_MINUS, "-"), unary());
		}

		private AST primary()
		{
			switch (token.Type)
			{
				case SqlLexer.INT:
				case SqlLexer.REAL:
				case SqlLexer.STRING:
				case SqlLexer.NULL:
					return match(token.Type);
				case SqlLexer.IDENT:
					return new CommonAST(SqlLexer.COLUMN, name());
				// Parentheses parse a full condition and add no node, so grouping shows only in
				// the tree's shape.
				case SqlLexer.LPAREN:
					match(SqlLexer.LPAREN);
					AST inner = condition();
					match(SqlLexer.RPAREN);
					return inner;
				case SqlLexer.COUNT:
				case SqlLexer.SUM:
				case SqlLexer.AVG:
				case SqlLexer.MIN:
				case SqlLexer.MAX:
					AST function = match(token.Type);
					match(SqlLexer.LPAREN);
					// Only COUNT accepts *; SUM(*) fails because STAR starts no expression. Unlike
					// SELECT, a DISTINCT or ALL here is kept as the first child.
					if (function.Type == SqlLexer.COUNT && skip(SqlLexer.STAR))
						function.addChild(new CommonAST(SqlLexer.ASTERISK, "*"));
					else
					{
						if (token.Type == SqlLexer.DISTINCT || token.Type == SqlLexer.ALL)
							function.addChild(match(token.Type));
						function.addChild(additive());
					}
					match(SqlLexer.RPAREN);
					return function;
				default:
					throw new RecognitionException("Syntax error near '" + token.getText() + "'");
			}
		}
	}
}
