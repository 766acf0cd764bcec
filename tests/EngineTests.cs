/*
 * Runs SQL through Engine against sample.xml beside the test assembly and checks results,
 * metadata, error messages and arithmetic. Rows is the shared helper that GroupTests and
 * OrderTests import statically, and SourceTests reuses Sample. Rows flattens each result row into
 * one '|'-joined string, so a null value shows as an empty field. The last test also builds a FROM
 * tree by hand and hands it straight to FromWalker, so the table product is checked without the
 * parser.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Parser;
using Parser.Relative;
using Source.Provider;
using Parser.Walker;
using antlr;
using antlr.collections;
using Xunit;

public class EngineTests
{
	public static readonly string Sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.xml");

	/// <summary>Each row of the result, its values joined by '|'.</summary>
	public static List<string> Rows(string sql)
	{
		IResultSet rs = new Engine(Sample).Query(sql);
		List<string> rows = new List<string>();
		// The column count is read once, before the first Next, and the same array is refilled for
		// each row. This is harmless because string.Join copies the values into a new string.
		string[] line = new string[rs.GetMetaData().GetColumnCount()];
		while (rs.Next())
		{
			for (int i = 0; i < line.Length; i++)
				line[i] = rs.GetString(i);
			rows.Add(string.Join("|", line));
		}
		return rows;
	}

	[Fact]
	public void SelectWhereOverXmlFile()
	{
		// Column references ignore case and may carry the schema and table prefix. WD Blue's size
		// of 500 doubles to 1000.
		IResultSet rs = new Engine(Sample).Query(
			"select Model, hardware.disk.size__gb_ * 2, Load from Hardware.Disk where Vendor = 'WD' and Load < 1");
		IResultSetMetaData meta = rs.GetMetaData();
		Assert.Equal(3, meta.GetColumnCount());
		Assert.Equal("Hardware", meta.GetSchemaName(0));
		Assert.Equal("Disk", meta.GetTableName(0));
		Assert.Equal("Model", meta.GetColumnName(0));
		// The two unnamed expression columns must still get distinct names.
		Assert.NotEqual(meta.GetColumnName(1), meta.GetColumnName(2));
		// The expected type codes are pinned here: the integer product and the real Load column
		// must report different codes.
		Assert.Equal(1, meta.GetColumnType(1));
		Assert.Equal(2, meta.GetColumnType(2));
		Assert.True(rs.Next());
		Assert.Equal("WD Blue", rs.GetString(0));
		Assert.Equal(1000, rs.GetInt(1));
		Assert.Equal(0.5f, rs.GetFloat("Load"));
		Assert.True(rs.Next());
		// A column can be read by its fully qualified name as well as by position or bare name.
		Assert.Equal("WD Black", rs.GetString("Hardware.Disk.Model"));
		Assert.False(rs.Next());
	}

	[Theory]
	[InlineData("SELECT Model Hardware.Disk", "Syntax error")]
	[InlineData("SELECT Model FROM Hardware.Disk WHERE", "Syntax error")]
	[InlineData("SELECT Model FROM Hardware.Disk WHERE Model = 'WD", "not closed")]
	[InlineData("SELECT Model # 1 FROM Hardware.Disk", "Unexpected char '#'")]
	[InlineData("SELECT Nope FROM Hardware.Disk", "Unknown column Nope")]
	[InlineData("SELECT Vendor FROM Hardware.Disk, Hardware.Cpu", "Ambiouse column name")]
	[InlineData("SELECT Model FROM Hardware.Disk WHERE MAX(Load) > 1", "Group function not allowed here")]
	[InlineData("SELECT Model FROM Hardware.Disk WHERE Load + 1", "Not a condition")]
	public void BadQueryGivesSqlException(string sql, string message)
	{
		SQLException e = Assert.Throws<SQLException>(() => Rows(sql));
		Assert.Contains(message, e.Message);
	}

	[Fact]
	public void UnknownSourceNumberIsRefused()
	{
		// -2 must fail in the constructor itself, while 5 in SourceTests only fails when queried.
		Assert.Throws<SQLException>(() => new Engine(-2));
	}

	[Fact]
	public void NullComparesFalseAndReadsAsNull()
	{
		// Any comparison with NULL is false, so '= NULL' matches nothing. IronWolf, whose size is
		// null, also drops out of '<> 500', together with the 500 GB WD Blue.
		Assert.Empty(Rows("SELECT Model FROM Hardware.Disk WHERE Size__GB_ = NULL OR Size__GB_ > 5000"));
		Assert.Equal(new[] { "Barracuda", "WD Black", "870 EVO" },
			Rows("SELECT Model FROM Hardware.Disk WHERE Size__GB_ <> 500"));
		IResultSet rs = new Engine(Sample).Query("SELECT Size__GB_ + 1 FROM Hardware.Disk WHERE Model = 'IronWolf'");
		Assert.True(rs.Next());
		// Null plus 1 stays null, and a null reads as an empty string; only WasNull tells it apart
		// from real empty text.
		Assert.Equal("", rs.GetString(0));
		Assert.True(rs.WasNull());
	}

	[Fact]
	public void LikeMatchesPercentUnderscoreAndEscape()
	{
		Assert.Equal(new[] { "WD Blue", "WD Black" }, Rows("SELECT Model FROM Hardware.Disk WHERE Model LIKE 'WD%'"));
		// Each '_' matches exactly one character.
		Assert.Equal(new[] { "WD Blue" }, Rows("SELECT Model FROM Hardware.Disk WHERE Model LIKE '__ B_ue'"));
		Assert.Equal(new[] { "Barracuda", "IronWolf", "870 EVO" },
			Rows("SELECT Model FROM Hardware.Disk WHERE Model NOT LIKE 'WD%'"));
		// ESCAPE makes the '%' after '!' literal, and no model contains 'WD%'.
		Assert.Empty(Rows("SELECT Model FROM Hardware.Disk WHERE Model LIKE 'WD!%' ESCAPE '!'"));
	}

	[Fact]
	public void IntegerArithmeticStaysIntegerAndMixesToReal()
	{
		// 7 / 2 truncates to 3, while 7 / 2.0 gives 3.5. For 870 EVO, size 250 plus load 2.5,
		// negated, gives -252.5. 1 + 6 - 6 / 3 - 2 gives 3, which checks operator precedence.
		Assert.Equal(new[] { "3|3.5|-252.5|3" },
			Rows("SELECT 7 / 2, 7 / 2.0, -(Size__GB_ + Load), 1 + 2 * 3 - (4 + 2) / 3 - 2 FROM Hardware.Disk WHERE Model = '870 EVO'"));
	}

	[Fact]
	public void TwoTablesGiveTheirProduct()
	{
		// 5 disks times 2 CPUs give 10 rows.
		Assert.Equal(10, Rows("SELECT * FROM Hardware.Disk, Hardware.Cpu").Count);
		Assert.Equal(new[] { "Barracuda|Ryzen 7|AMD", "WD Black|Ryzen 7|AMD" },
			Rows("SELECT Model, Name, Hardware.Cpu.Vendor FROM Hardware.Disk, Hardware.Cpu WHERE Cores = 8 AND Size__GB_ > 600"));
		// addChild appends, so Disk comes first and Cpu second; the walker's result set must hold
		// the same 10-row product as the parsed query above.
		AST from = new CommonAST(SqlLexer.FROM, "FROM");
		from.addChild(new CommonAST(SqlLexer.TABLE, "Hardware.Disk"));
		from.addChild(new CommonAST(SqlLexer.TABLE, "Hardware.Cpu"));
		IResultSet product = new FromWalker(new FileSource(Sample)).from(from).getResultSet();
		int count = 0;
		while (product.Next())
			count++;
		Assert.Equal(10, count);
	}
}
