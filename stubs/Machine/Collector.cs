// Stand-in collector plug-in: the agent's real collectors are not part of this code. Like them it
// is loaded by RegularStub, which calls its static Execute(path); it writes section Machine, table
// Environment (columns Name and Value: one row for each environment variable of this process).
using System;
using System.Collections;
using System.Xml;

public class Collector
{
	public static int Execute(string path)
	{
		XmlDocument doc = new XmlDocument();
		XmlElement section = doc.CreateElement("Section");
		section.SetAttribute("name", "Machine");
		doc.AppendChild(doc.CreateElement("Snapshot")).AppendChild(section);
		XmlElement table = doc.CreateElement("Table");
		table.SetAttribute("name", "Environment");
		section.AppendChild(table);
		foreach (string name in new string[] { "Name", "Value" })
		{
			XmlElement column = doc.CreateElement("Column");
			column.SetAttribute("name", name);
			column.SetAttribute("type", "string");
			table.AppendChild(column);
		}
		foreach (DictionaryEntry variable in Environment.GetEnvironmentVariables())
		{
			XmlElement row = doc.CreateElement("Row");
			row.AppendChild(doc.CreateElement("Value")).InnerText = (string)variable.Key;
			row.AppendChild(doc.CreateElement("Value")).InnerText = (string)variable.Value;
			table.AppendChild(row);
		}
		doc.Save(path);
		return 0;
	}
}
