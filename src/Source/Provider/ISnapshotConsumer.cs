using System.Management;

namespace Source.Provider
{
	/// <summary>
	/// Used for IFDR report section from each collector.
	/// </summary>
	public interface ISnapshotConsumer
	{
	  /// <summary>
	  /// Called with one section name, its status code and a percentage.
	  /// </summary>
	  bool  Report(string section, int status, int percent);
	}
}
