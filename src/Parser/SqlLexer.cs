/*
 * Turns the query text into tokens one call at a time: nextToken skips whitespace, then tries a
 * name or keyword, a number, a quoted string and last an operator. Each token is a childless
 * CommonAST typed by the constants below, so the parser can use it as a tree node. The only state
 * is the text and the offset pos, which only moves forward.
 */
using System.IO;
using antlr;
using antlr.collections;

namespace Parser
{
	/// <summary>
	/// Reads the text of a query as a stream of tokens, each one a tree node
	/// holding its token type and its text.
	/// </summary>
	internal class SqlLexer
	{
		/// <summary>
		/// nextToken never returns ROOT, TABLE, COLUMN, NOT_LIKE, UNARY_MINUS or ASTERISK;
		/// SqlParser creates those nodes itself.
		/// </summary>
		public const int EOF = 1;
		public const int ROOT = 4;
		public const int TABLE = 5;
		public const int COLUMN = 6;
		public const int SELECT = 7;
		public const int ALL = 8;
		public const int FROM = 9;
		public const int WHERE = 10;
		public const int AND = 11;
		public const int OR = 12;
		public const int NOT = 13;
		public const int GROUP = 14;
		public const int BY = 15;
		public const int ORDER = 16;
		public const int HAVING = 17;
		public const int ASC = 18;
		public const int DESC = 19;
		public const int LIKE = 20;
		public const int COUNT = 21;
		public const int SUM = 22;
		public const int AVG = 23;
		public const int MIN = 24;
		public const int MAX = 25;
		public const int DISTINCT = 26;
		public const int NOT_LIKE = 27;
		public const int ESCAPE = 28;
		public const int NULL = 29;
		public const int IDENT = 30;
		public const int REAL = 31;
		public const int INT = 32;
		public const int STRING = 33;
		public const int COMMA = 34;
		public const int DOT = 35;
		public const int LPAREN = 36;
		public const int RPAREN = 37;
		public const int STAR = 38;
		public const int PLUS = 39;
		public const int MINUS = 40;
		public const int DIV = 41;
		public const int EQ = 42;
		public const int NE = 43;
		public const int LT = 44;
		public const int LE = 45;
		public const int GT = 46;
		public const int GE = 47;
		public const int UNARY_MINUS = 48;
		public const int ASTERISK = 49;
		public const int GROUPID = 50;

		// keywords, each at the index of its token type
		private static readonly string[] keywords = { null, null, null, null, null, null, null,
			"SELECT", "ALL", "FROM", "WHERE", "AND", "OR", "NOT", "GROUP", "BY", "ORDER", "HAVING",
			"ASC", "DESC", "LIKE", "COUNT", "SUM", "AVG", "MIN", "MAX", "DISTINCT", null, "ESCAPE", "NULL" };

		/// <summary>
		/// Two-character operators come first so "&lt;=" wins over "&lt;"; operatorTypes runs
		/// parallel, and both "&lt;&gt;" and "!=" give NE.
		/// </summary>
		private static readonly string[] operators = { "<>", "!=", "<=", ">=", ",", ".", "(", ")", "*", "+", "-", "/", "=", "<", ">" };
		private static readonly int[] operatorTypes = { NE, NE, LE, GE, COMMA, DOT, LPAREN, RPAREN, STAR, PLUS, MINUS, DIV, EQ, LT, GT };

		private string text;
		private int pos;

		public SqlLexer(TextReader input)
		{
			text = input.ReadToEnd();
		}

		/// <summary>
		/// Both helpers check the bound, so scanning loops stop at the end of text.
		/// </summary>
		private bool isNamePart(int i)
		{
			return i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_');
		}

		private bool isDigit(int i)
		{
			return i < text.Length && char.IsDigit(text[i]);
		}

		/// <returns>the next token, EOF at the end of the text</returns>
		public AST nextToken()
		{
			while (pos < text.Length && char.IsWhiteSpace(text[pos]))
				pos++;
			// At the end every further call returns a new EOF token.
			if (pos == text.Length)
				return new CommonAST(EOF, "end of query");
			int start = pos;
			char c = text[pos];
			if (char.IsLetter(c) || c == '_')
			{
				while (isNamePart(pos))
					pos++;
				string word = text.Substring(start, pos - start);
				// Keywords match ignoring case, the array index being the token type, and the
				// token keeps the spelling as written: "select" gives type SELECT with text
				// "select", while "selected" stays an IDENT.
				for (int i = 0; i < keywords.Length; i++)
				{
					if (keywords[i] != null && string.Compare(word, keywords[i], true) == 0)
						return new CommonAST(i, word);
				}
				return new CommonAST(IDENT, word);
			}
			if (char.IsDigit(c))
			{
				int type = INT;
				while (isDigit(pos))
					pos++;
				// A fraction needs a digit after the dot: "3.14" is one REAL, but "3." gives INT
				// "3" then DOT. A sign is never part of a number.
				if (pos < text.Length && text[pos] == '.' && isDigit(pos + 1))
				{
					type = REAL;
					for (pos++; isDigit(pos); pos++) ;
				}
				return new CommonAST(type, text.Substring(start, pos - start));
			}
			if (c == '\'')
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				for (pos++; pos < text.Length; pos++)
				{
					if (text[pos] == '\'')
					{
						// A doubled quote stands for one: pos moves to the second quote, which the
						// append below adds, so 'it''s' yields it's, outer quotes removed.
						if (pos + 1 < text.Length && text[pos + 1] == '\'')
							pos++;
						else
						{
							pos++;
							return new CommonAST(STRING, sb.ToString());
						}
					}
					sb.Append(text[pos]);
				}
				throw new TokenStreamException("String literal not closed at " + start);
			}
			for (int i = 0; i < operators.Length; i++)
			{
				if (string.CompareOrdinal(text, pos, operators[i], 0, operators[i].Length) == 0)
				{
					pos += operators[i].Length;
					return new CommonAST(operatorTypes[i], operators[i]);
				}
			}
			throw new TokenStreamException("Unexpected char '" + c + "' at " + start);
		}
	}
}
