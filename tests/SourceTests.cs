/*
 * Checks where Engine gets its data: source 0 reads a stored snapshot file in the library folder,
 * and -1 runs collector plug-ins. GlobalSetting reads its options from a registry key and falls
 * back to defaults. The tests share the snapshot file, the plug-ins and the GlobalSetting
 * singleton; Fresh clears that singleton through reflection so each call reads the registry again.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Parser;
using Parser.Relative;
using Source.Collector;
using Source.Util;
using Xunit;

/// <summary>A plug-in whose Execute is not static, as RegularStub refuses it.</summary>
public class InstanceCollector
{
	public int Execute(string path)
	{
		return 0;
	}
}

/// <summary>Data sources and settings; one class, so that its tests run one after another.</summary>
public class SourceTests
{
	private const string Key = @"Software\Evritra\ThinkVantage\Inventory Agent\1.0";

	private static string[] Query(Engine engine, string sql)
	{
		IResultSet rs = engine.Query(sql);
		Assert.True(rs.Next());
		// Returns the first row's first value and whether a second row exists, so "False" asserts
		// exactly one row.
		return new[] { rs.GetString(0), rs.Next().ToString() };
	}

	[Fact]
	public void StoredSnapshotIsReadFromTheLibraryFolder()
	{
		string snapshot = GlobalSetting.Instance().GetFullPath("Snapshot0.xml");
		Assert.Equal(Path.GetDirectoryName(new Uri(typeof(Engine).Assembly.CodeBase).LocalPath), Path.GetDirectoryName(snapshot));
		// The sample is copied in as snapshot 0. Number 5 has no file and fails when queried.
		File.Copy(EngineTests.Sample, snapshot, true);
		Assert.Equal(new[] { "Ryzen 7", "False" }, Query(new Engine(0), "SELECT Name FROM Hardware.Cpu WHERE Clock > 3.5"));
		Assert.Throws<SQLException>(() => new Engine(5).Query("SELECT Name FROM Hardware.Cpu"));
	}

	[Fact]
	public void RealtimeQueryRunsTheCollectors()
	{
		// The Machine plug-in lists this process's environment, so HOME must come back as one row.
		Assert.Equal(new[] { Environment.GetEnvironmentVariable("HOME"), "False" },
			Query(new Engine(-1), "SELECT Value FROM Machine.Environment WHERE Name = 'HOME'"));
		SQLException e = Assert.Throws<SQLException>(() => new Engine(-1).Query("SELECT * FROM Nope.Table"));
		// A table that no plug-in writes gives this message.
		Assert.Equal("Data collect failed", e.Message);
	}

	[Fact]
	public void StubExecuteReportsHowThePluginRan()
	{
		string temp = Path.GetTempFileName();
		Assert.Equal(0, RegularStub.StubExecute(GlobalSetting.Instance().GetFullPath("Machine.dll"), temp));
		Assert.Contains("<Section name=\"Machine\">", File.ReadAllText(temp));
		// This test assembly holds InstanceCollector, whose non-static Execute gives -1; a missing
		// file gives -2.
		Assert.Equal(-1, RegularStub.StubExecute(new Uri(typeof(SourceTests).Assembly.CodeBase).LocalPath, temp));
		Assert.Equal(-2, RegularStub.StubExecute(GlobalSetting.Instance().GetFullPath("Nope.dll"), temp));
	}

	private static GlobalSetting Fresh()
	{
		// Nulls the private static singleton so that Instance builds a new one from the current
		// registry values.
		typeof(GlobalSetting).GetField("envir", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		return GlobalSetting.Instance();
	}

	[Fact]
	public void SettingsComeFromTheRegistryOrDefaults()
	{
		// the key is made here and deleted after, so it must not be there before
		Assert.Null(Registry.CurrentUser.OpenSubKey(Key));
		RegistryKey key = Registry.CurrentUser.CreateSubKey(Key);
		try
		{
			key.SetValue("EnableComparison", 0);
			key.SetValue("SnapshotCount", 5);
			Assert.Equal(5, Fresh().GetSnapCount());
			Assert.False(Fresh().EnableCompare());
			// A negative count falls back to 3. EnableComparison 2 reads as on, and 0 reads as
			// off.
			key.SetValue("SnapshotCount", -1);
			Assert.Equal(3, Fresh().GetSnapCount());
			key.SetValue("EnableComparison", 2);
			Assert.True(Fresh().EnableCompare());
		}
		finally
		{
			key.Close();
			Registry.CurrentUser.DeleteSubKeyTree(Key);
		}
		// With the key gone, the defaults are 3 snapshots and comparison on. Vendor and serial
		// must be non-empty, and the timestamp must be two 8-digit groups joined by '_'.
		GlobalSetting setting = Fresh();
		Assert.Equal(3, setting.GetSnapCount());
		Assert.True(setting.EnableCompare());
		Assert.NotEqual("", setting.GetVendor());
		Assert.NotEqual("", setting.GetSerial());
		Assert.Matches(@"^\d{8}_\d{8}$", setting.GetTimestamp());
		setting.SetParameter(new[] { "a", "b" });
		Assert.Equal(new[] { "a", "b" }, setting.GetParameter());
	}
}
