/*
 * Serves tables by first collecting the snapshot sections they need into one XML file, then giving
 * each table a provider over that file. Table names must have the form section.table, and each
 * distinct section is collected once. Single-table lookup is refused in favor of the batch call.
 */
using System;
using Parser.Source;
using Parser.Relative;
using Parser.Util;
using Source.Util;

namespace Source.Provider
{
	/// <summary>
	/// Summary description for RealtimeSource.
	/// </summary>
	class RealtimeSource: DataSource
	{

	   public RealtimeSource()
	   {
	   }

	   /// <summary>
	   /// Example: "cpu.info" yields "cpu", while "a.b.c" or "plain" throw SQLException.
	   /// </summary>
	   private string GetSection(string name)
	   {
	      string[] sections = name.Split('.');
		  if( sections.Length != 2)
		     throw new SQLException("Illegal table name");

		  return sections[0];
	   }

		/// <summary>
		/// 根据名称获取数据提供者
		/// </summary>
		public IProvider GetProvider(string name)
		{
		   throw new  SQLException("Use GetProviders for better performace");
		}

		private void CollectData(List tables, string path)
		{
		   // Sections are deduplicated, so "os.a" and "os.b" collect "os" only once.
		   List sections = new ArrayList(tables.size());
		   Iterator itor = tables.iterator();
		   while(itor.hasNext())
		   {
		        string tmp = (string)itor.next();
				string section = GetSection(tmp);
		        if(!sections.contains(section))
					sections.add(section);
		   }
		   SnapshotManager sm = SnapshotManager.Instance();
		   // The scratch file goes under the temp variable, else tmp, else the current directory.
		   string temp = Environment.GetEnvironmentVariable("temp");
		   if(temp == null)
			   temp = Environment.GetEnvironmentVariable("tmp");
		   if(temp == null)
				temp = "tmp.xml";
		   else
			  temp += "\\tmp.xml";
		   int err = sm.CollectSections(sections, path, temp);
		   // Only -2 counts as failure; any other code lets providers be built.
		   if(err == -2)
			   throw new SQLException("Data collect failed");
		}

		/// <summary>
		/// 根据名称获取数据提供者
		/// </summary>
		/// <param name="tables">表名</param>
		/// <returns>返回某个表对应的数据提供者</returns>
		public List GetProviders(List tables)
		{   
			string xmlpath = @"rt.xml";
		   CollectData( tables, xmlpath);
		   List providers = new ArrayList();
		   Iterator itor = tables.iterator();
		   while(itor.hasNext())
		   {
		      IProvider p = new XmlProvider(xmlpath, (string)itor.next());
		      providers.add(p);
		   }
		   return providers;
		}
	}
}
