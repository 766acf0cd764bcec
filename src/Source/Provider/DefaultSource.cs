using Source.Util;

namespace Source.Provider
{
	/// <summary>
	/// Stored snapshot number n: the file Snapshot&lt;n&gt;.xml in the library's folder.
	/// </summary>
	internal class DefaultSource : FileSource
	{
		public DefaultSource(int id) : base(GlobalSetting.Instance().GetFullPath("Snapshot" + id + ".xml"))
		{
		}
	}
}
