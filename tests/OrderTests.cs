/*
 * Checks ORDER BY with several keys, column positions, unselected expressions and aggregates,
 * together with DISTINCT and nulls.
 */
using Xunit;
using static EngineTests;

public class OrderTests
{
	[Fact]
	public void OrderByTwoKeys()
	{
		// Vendors sort ascending. Within Seagate, Load 1.25 comes before 0.75; within WD, 0.5
		// comes before 0.25.
		Assert.Equal(new[] { "870 EVO", "Barracuda", "IronWolf", "WD Blue", "WD Black" },
			Rows("SELECT Model FROM Hardware.Disk ORDER BY Vendor, Load DESC"));
	}

	[Fact]
	public void OrderByResultColumnPositionOrDistinct()
	{
		// A number names a result column, so 2 sorts by Model.
		Assert.Equal(new[] { "2.5|870 EVO", "1.25|Barracuda", "0.75|IronWolf", "0.25|WD Black", "0.5|WD Blue" },
			Rows("SELECT Load, Model FROM Hardware.Disk ORDER BY 2"));
		Assert.Equal(new[] { "WD", "Seagate", "Samsung" }, Rows("SELECT DISTINCT Vendor FROM Hardware.Disk ORDER BY Vendor DESC"));
	}

	[Fact]
	public void OrderByWhatIsNotSelected()
	{
		Assert.Equal(new[] { "WD Black", "WD Blue", "IronWolf", "Barracuda", "870 EVO" },
			Rows("SELECT Model FROM Hardware.Disk ORDER BY Load"));
		Assert.Equal(new[] { "Seagate|2", "WD|2", "Samsung|1" },
			Rows("SELECT Vendor, COUNT(*) FROM Hardware.Disk GROUP BY Vendor ORDER BY COUNT(*) DESC, MAX(Load) DESC"));
	}

	[Fact]
	public void NullsComeFirstAscendingAndLastDescending()
	{
		// IronWolf's null size sorts first ascending and last descending.
		Assert.Equal(new[] { "IronWolf", "870 EVO", "WD Blue", "WD Black", "Barracuda" },
			Rows("SELECT Model FROM Hardware.Disk ORDER BY Size__GB_"));
		Assert.Equal("IronWolf", Rows("SELECT Model FROM Hardware.Disk ORDER BY Size__GB_ DESC")[4]);
	}
}
