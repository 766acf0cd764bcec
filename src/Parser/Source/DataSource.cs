/*
 * Declares how a data source maps table names to providers, one at a time or in bulk.
 */
using Parser.Util;

namespace Parser.Source
{
	/// <summary>
	/// 数据来源接口。
	/// </summary>
	interface DataSource
	{
	   IProvider GetProvider(string name);
	   List GetProviders(List tables);
	}
}
