/*
 * Checks GROUP BY, HAVING, aggregates and DISTINCT through the Rows helper of EngineTests. It
 * covers how nulls and a missing GROUP BY shape the groups, and which selections are refused.
 */
using Parser.Relative;
using Xunit;
using static EngineTests;

public class GroupTests
{
	[Fact]
	public void GroupByWithAggregatesAndHaving()
	{
		// WD holds 500 and 1000 GB, giving SUM 1500 and AVG 750. Seagate counts 2 rows but has
		// only one non-null size, so its AVG is 2000. Samsung's single disk fails HAVING.
		Assert.Equal(new[] { "WD|2|1500|750|0.25|1000", "Seagate|2|2000|2000|0.75|2000" },
			Rows("SELECT Vendor, COUNT(*), SUM(Size__GB_), AVG(Size__GB_), MIN(Load), MAX(Size__GB_) "
				+ "FROM Hardware.Disk GROUP BY Vendor HAVING COUNT(*) > 1"));
		Assert.Equal(new[] { "WD|2", "Seagate|2" },
			Rows("SELECT Vendor, COUNT(Vendor) FROM Hardware.Disk GROUP BY Vendor HAVING COUNT(Vendor) > 1"));
	}

	[Fact]
	public void GroupKeyIsTheExpressionValueWithNullAsOneGroup()
	{
		// Group keys are expression values: 500 and 250 give 0, 2000 gives 2, and 1000 gives 1.
		// IronWolf's null size forms a group of its own.
		Assert.Equal(new[] { "0|2", "2|1", "1|1", "|1" },
			Rows("SELECT Size__GB_ / 1000, COUNT(*) FROM Hardware.Disk GROUP BY Size__GB_ / 1000"));
		// Every size is below 10000, so the second key is 0 for all rows and WD stays one group,
		// whose 1500 doubles to 3000.
		Assert.Equal(new[] { "WD|3000" },
			Rows("SELECT Vendor, SUM(Size__GB_) * 2 FROM Hardware.Disk GROUP BY Vendor, Size__GB_ / 10000 HAVING Vendor = 'WD'"));
	}

	[Fact]
	public void AggregatesSkipNullsButCountStarCountsThem()
	{
		Assert.Equal(new[] { "2|1|2000|2000" },
			Rows("SELECT COUNT(*), COUNT(Size__GB_), SUM(Size__GB_), AVG(Size__GB_) FROM Hardware.Disk WHERE Vendor = 'Seagate'"));
		// With no non-null input, COUNT gives 0, while SUM, MIN and MAX give null, which reads as
		// empty.
		Assert.Equal(new[] { "1|0|||" },
			Rows("SELECT COUNT(*), COUNT(Size__GB_), SUM(Size__GB_), MIN(Size__GB_), MAX(Size__GB_) FROM Hardware.Disk WHERE Model = 'IronWolf'"));
	}

	[Fact]
	public void DistinctInsideAggregateAndSelectDistinct()
	{
		// Over the 10-row product, Cores are 4 and 8, each seen 5 times, so the distinct sum is 12
		// and the plain sum is 60.
		Assert.Equal(new[] { "3|10|12|60" },
			Rows("SELECT COUNT(DISTINCT Hardware.Disk.Vendor), COUNT(ALL Model), SUM(DISTINCT Cores), SUM(Cores) FROM Hardware.Disk, Hardware.Cpu"));
		Assert.Equal(new[] { "WD", "Seagate", "Samsung" }, Rows("SELECT DISTINCT Vendor FROM Hardware.Disk"));
	}

	[Fact]
	public void WholeTableIsOneGroupWithoutGroupBy()
	{
		Assert.Equal(new[] { "5|2000" }, Rows("SELECT COUNT(*), MAX(Size__GB_) FROM Hardware.Disk"));
		// Without GROUP BY the whole table is one group, so one row comes back even when WHERE
		// leaves nothing. A failing HAVING removes that row.
		Assert.Equal(new[] { "0|" }, Rows("SELECT COUNT(*), MAX(Size__GB_) FROM Hardware.Disk WHERE Load > 9"));
		Assert.Empty(Rows("SELECT COUNT(*) FROM Hardware.Disk HAVING COUNT(*) > 5"));
	}

	[Theory]
	[InlineData("SELECT Model, COUNT(*) FROM Hardware.Disk GROUP BY Vendor", "Not a GROUP BY expression")]
	[InlineData("SELECT Model FROM Hardware.Disk GROUP BY Vendor", "Not a GROUP BY expression")]
	[InlineData("SELECT Load + COUNT(*) FROM Hardware.Disk", "Not a GROUP BY expression")]
	[InlineData("SELECT MAX(COUNT(*)) FROM Hardware.Disk GROUP BY Vendor", "Nested too deeply")]
	public void UngroupedColumnIsRefused(string sql, string message)
	{
		SQLException e = Assert.Throws<SQLException>(() => Rows(sql));
		Assert.Contains(message, e.Message);
	}
}
