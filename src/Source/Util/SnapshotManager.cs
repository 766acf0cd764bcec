using System.Xml;
using Parser.Util;
using Source.Collector;

namespace Source.Util
{
	/// <summary>
	/// Runs the collector plug-ins and gathers the sections they write into one snapshot.
	/// </summary>
	internal class SnapshotManager
	{
		private static SnapshotManager manager;

		private SnapshotManager()
		{
		}

		public static SnapshotManager Instance()
		{
			if (manager == null)
				manager = new SnapshotManager();
			return manager;
		}

		/// <summary>
		/// Runs the collector Section.dll in the library's folder for each section, writing to temp,
		/// and saves the sections they wrote at path.
		/// </summary>
		/// <returns>0, or -2 when a collector failed</returns>
		public int CollectSections(List sections, string path, string temp)
		{
			GlobalSetting setting = GlobalSetting.Instance();
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(doc.CreateElement("Snapshot"));
			Iterator it = sections.iterator();
			while (it.hasNext())
			{
				if (RegularStub.StubExecute(setting.GetFullPath(it.next() + ".dll"), temp) != 0)
					return -2;
				XmlDocument part = new XmlDocument();
				part.Load(temp);
				foreach (XmlNode section in part.DocumentElement.SelectNodes("Section"))
					doc.DocumentElement.AppendChild(doc.ImportNode(section, true));
			}
			doc.Save(path);
			return 0;
		}
	}
}
