// Stand-in for System.Management: WMI is a Windows service, and Mono's System.Management throws
// NotImplementedException. It answers the classes and properties that GlobalSetting asks for from
// the files that Linux keeps under /sys/class/dmi/id (null where a file is missing or unreadable).
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
	public class PropertyData
	{
		public object Value;
	}

	public class ManagementObject
	{
		public Dictionary<string, PropertyData> Properties = new Dictionary<string, PropertyData>();
	}

	public class ManagementObjectSearcher
	{
		// WMI class, property, file under /sys/class/dmi/id
		private static readonly string[][] sources = {
			new string[] { "Win32_ComputerSystem", "Manufacturer", "sys_vendor" },
			new string[] { "Win32_ComputerSystem", "Model", "product_name" },
			new string[] { "Win32_BIOS", "SerialNumber", "product_serial" } };

		private string query;

		public ManagementObjectSearcher(string query)
		{
			this.query = query;
		}

		/// <summary>
		/// One object holding the properties of the class named after FROM in the query.
		/// </summary>
		public ManagementObject[] Get()
		{
			string[] words = query.Split(' ');
			string wmiClass = words[words.Length - 1];
			ManagementObject mo = new ManagementObject();
			foreach (string[] source in sources)
			{
				if (!string.Equals(source[0], wmiClass, StringComparison.OrdinalIgnoreCase))
					continue;
				PropertyData data = new PropertyData();
				try
				{
					data.Value = File.ReadAllText("/sys/class/dmi/id/" + source[2]).Trim();
				}
				catch (Exception)
				{
				}
				mo.Properties[source[1]] = data;
			}
			return new ManagementObject[] { mo };
		}
	}
}
