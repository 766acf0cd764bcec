/*
 * Builds one XmlProvider per table name, all sharing the path passed to the constructor;
 * single-name lookup always throws instead.
 */
using System;
using Parser.Relative;
using Parser.Source;
using Parser.Util;

namespace Source.Provider
{
	internal class FileSource:DataSource
	{
		public IProvider GetProvider(string name)
		{
			throw new SQLException("Use GetProviders for better performace");
		}


		public List GetProviders(List tables)
		{
			List list = new ArrayList();
			Iterator it = tables.iterator();
			while(it.hasNext())
			{
				// The cast throws if any table entry isn't a string.
				IProvider provider = new XmlProvider(xml, (string)it.next());
				list.add(provider);
			}
			return list;
		}

		private String xml;
		
		public FileSource(string path)
		{
			this.xml = path;
		}
	}
}
