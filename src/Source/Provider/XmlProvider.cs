/*
 * Reads one table out of a snapshot XML file on each GetRelation call: it finds the Section and
 * Table elements by their name attributes, builds MetaData from the Column elements, and builds
 * one Tuple from each Row's Value elements, taken in order.
 */
using System;
using System.Globalization;
using System.Xml;
using Parser.Item;
using Parser.Relative;
using Parser.Source;
using Parser.Util;

namespace Source.Provider
{
	/// <summary>
	/// Reads one table, Section.Table, of a snapshot kept as XML.
	/// </summary>
	internal class XmlProvider : IProvider
	{
		/// <summary>
		/// Positions match the DT_ constants, so "real" is 2, DT_REAL; a type name not listed gives
		/// -1.
		/// </summary>
		private static readonly string[] types = { "null", "integer", "real", "string" };

		private string path;
		private string table;

		public XmlProvider(string path, string table)
		{
			this.path = path;
			this.table = table;
		}

		private static XmlElement child(XmlElement parent, string tag, string name)
		{
			// GetElementsByTagName searches all descendants, not just children; the first match in
			// document order wins, with names compared ignoring case.
			foreach (XmlElement e in parent.GetElementsByTagName(tag))
			{
				if (string.Compare(e.GetAttribute("name"), name, true) == 0)
					return e;
			}
			return null;
		}

		private static DataItem item(string text, int type)
		{
			// Empty text is NULL whatever the column type; a type of -1 or DT_STRING falls through
			// to a string.
			if (text.Length == 0)
				return new NullItem();
			switch (type)
			{
				case DataItem.DT_INTEGER:
					return new IntegerItem(int.Parse(text, CultureInfo.InvariantCulture));
				case DataItem.DT_REAL:
					return new FloatItem(float.Parse(text, CultureInfo.InvariantCulture));
				default:
					return new StringItem(text);
			}
		}

		/// <returns>the table's relation, null where the file lacks the table</returns>
		public Relation GetRelation()
		{
			XmlDocument doc = new XmlDocument();
			try
			{
				doc.Load(path);
			}
			catch (Exception)
			{
				// Any failure to read or parse the file becomes SQL_009.
				throw new SQLException(ErrorMap.SQL_009.getMessage(), ErrorMap.SQL_009.getError());
			}
			string[] names = table.Split('.');
			XmlElement section = child(doc.DocumentElement, "Section", names[0]);
			// The section is the first dotted part and the table the last, so "S.T" reads table T
			// of S, and a bare "T" looks for a section and a table both named T.
			XmlElement element = section == null ? null : child(section, "Table", names[names.Length - 1]);
			if (element == null)
				return null;
			MetaData meta = new MetaData();
			foreach (XmlElement column in element.GetElementsByTagName("Column"))
			{
				string name = section.GetAttribute("name") + "." + element.GetAttribute("name") + "." + column.GetAttribute("name");
				meta.add(Helper.ReplaceName(name), Array.IndexOf(types, column.GetAttribute("type")));
			}
			TupleList tuples = new TupleList(meta);
			foreach (XmlElement row in element.GetElementsByTagName("Row"))
			{
				ArrayList values = new ArrayList();
				foreach (XmlElement value in row.GetElementsByTagName("Value"))
					values.add(item(value.InnerText, meta.GetColumnType(values.size())));
				tuples.addTuple(new Parser.Relative.Tuple(meta, values));
			}
			return new Relation(tuples);
		}
	}
}
