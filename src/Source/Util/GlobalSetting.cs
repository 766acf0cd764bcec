/*
 * Holds process-wide settings in a lazily created singleton. These are the executing assembly's
 * directory, which also becomes the current directory, and configuration read once from the
 * registry. They also include a parameter array set by callers and the machine's vendor, model and
 * serial, fetched from WMI on first use. Configuration is searched across several policy and
 * settings keys in the machine and user hives. When none qualifies, it falls back to comparison on
 * and three snapshots. Hardware strings are cleaned so they fit in file names.
 */
using System;
using System.IO;
using System.Management;
using Microsoft.Win32;

namespace Source.Util
{
	/// <summary>
	/// Vendor, model and serial strings, empty until GetVpd fills them.
	/// </summary>
	class Vpd
	{
	   public string 	vendor;
	   public string 	model;
	   public string 	serial;	
	   public Vpd()
	   {
		   vendor = "";
		   model = "";
		   serial = "";
	   }
	}

	/// <summary>
	/// Summary description for GlobalSetting.
	/// </summary>
	public class GlobalSetting
	{
		public class ConfigInfo
		{
		   public bool comparison;
		   public int snapcount;
		}

		private static GlobalSetting envir;
		private string path;
		private ConfigInfo config;
		private Vpd vpd;
		private String[] parameters;

		private GlobalSetting()
		{
			// CodeBase is a URI, and LocalPath turns it into a file path. Its directory is kept
			// and made current, so relative paths resolve there.
			path = System.IO.Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
			System.IO.Directory.SetCurrentDirectory(path);
			config = GetConfigInfo();
		}

		/// <summary>
		/// Created on the first call; construction changes the current directory and reads the
		/// registry.
		/// </summary>
		public static GlobalSetting Instance(){
			if( envir == null ){
				envir = new GlobalSetting();
			}
			return envir;
		}

		public string GetFullPath(string name)
		{
		    return System.IO.Path.Combine(path, name);
		}

		public string GetVendor()
		{
		   GetVpd();
		   return vpd.vendor;
		}
			
		public string GetModel()
		{
		   GetVpd();
		   return vpd.model;
		}

		public string GetSerial()
		{
		   GetVpd();
		   return vpd.serial;
		}

		public string GetTimestamp()
		{
			// The format is a 24-hour clock with ff as hundredths of a second, so two calls within
			// the same hundredth give equal strings.
			return System.DateTime.Now.ToString("yyyyMMdd_HHmmssff");
		}

		public int GetSnapCount()
		{
		   return config.snapcount;
		}

		public bool EnableCompare()
		{
		   return config.comparison;
		}

		public string[] GetParameter()
		{
			return parameters;
		}

		public void SetParameter(string[] psm)
		{
			// Stores a copy, so later changes to the caller's array do not affect the stored
			// parameters.
			String[] tmp = new String[psm.Length];
			for(int i=0; i<tmp.Length; i++){
				tmp[i] = psm[i];
			}
			parameters = tmp;
		}

		private ConfigInfo ReadConfigInfo( RegistryKey root, string subKeyName )
		{
		    RegistryKey subKey = root.OpenSubKey(subKeyName);

			if(subKey == null)
			    return null;

			ConfigInfo info = new ConfigInfo();

			try
			{

			  // A missing value reads as -1 and is rejected, since only 0 or 1 is accepted; a
			  // rejected key lets the next candidate key be tried.
			  int comparison = (int)subKey.GetValue("EnableComparison", -1);
			  if(comparison !=0 && comparison != 1)
			      return null;
			  info.comparison = comparison == 0 ? false : true;


			  // A missing count yields MaxValue and rejects the key; zero or negative counts
			  // become 3.
			  int snapcount = (int)subKey.GetValue("SnapshotCount", Int32.MaxValue);
			  if(snapcount == Int32.MaxValue)
			     return null;
			  info.snapcount = snapcount >0 ? snapcount : 3;
			    
			}
			catch ( Exception )
			{
			   // A value of another registry type fails the int cast and also rejects this key.
			   return null;
			}

			return info;
		}

		private ConfigInfo GetConfigInfo()
		{

		   // The first key that gives a complete, valid config wins, in this order: machine
		   // policy, user policy, machine settings, user settings, then the machine's user
		   // defaults.
		   ConfigInfo info = ReadConfigInfo(Registry.LocalMachine, @"Software\Policies\Evritra\ThinkVantage\Inventory Agent\1.0");
		   if(info == null)
			   info = ReadConfigInfo(Registry.CurrentUser, @"Software\Policies\Evritra\ThinkVantage\Inventory Agent\1.0");
		   if(info == null)
			   info = ReadConfigInfo(Registry.LocalMachine, @"Software\Evritra\ThinkVantage\Inventory Agent\1.0");
		   if(info == null)
			   info = ReadConfigInfo(Registry.CurrentUser, @"Software\Evritra\ThinkVantage\Inventory Agent\1.0");
		   if(info == null)
			   info = ReadConfigInfo(Registry.LocalMachine, @"Software\Evritra\ThinkVantage\Inventory Agent\1.0\user defaults");

		   if(info == null)
		   {
			  // These defaults apply when no key qualifies.
			  info = new ConfigInfo();
			  info.comparison = true;
			  info.snapcount = 3;
		   }


		   return info;

		}

		private string ReplaceIlc(string input)
		{
		   if( input == null)
		      return "";

		   // Replaces characters not allowed in Windows file names with underscores; for example,
		   // "A/B:C" becomes "A_B_C".
		   return input.Replace( '\\', '_').
								Replace('/', '_').
								Replace(':', '_').
								Replace( '*', '_').
								Replace('?', '_').
								Replace('\"', '_').
								Replace( '<', '_').
								Replace('>', '_').
								Replace('|', '_');

		}

		private void GetVpd()
		{
		   // Cached after the first call, so WMI is queried once per instance.
		   if(vpd != null)
			   return;

		   // Fields stay empty if a query returns no rows.
		   vpd = new Vpd();
		   ManagementObjectSearcher mos = new ManagementObjectSearcher("select Manufacturer, Model from Win32_ComputerSystem");
		   // If several rows come back, the last row's values remain.
		   foreach( ManagementObject mo in mos.Get())
		   {
			   try
			   {
			      object val = mo.Properties["Manufacturer"].Value;
				  // Null or empty values become "Unknown", and any failure reading the property
				  // also gives "Unknown".
				  vpd.vendor = (val == null ? "Unknown" : val.ToString());
				  if( vpd.vendor.Length == 0)
				     vpd.vendor = "Unknown";
				  vpd.vendor = ReplaceIlc(vpd.vendor);
			   }
			   catch( Exception )
			   {
			       vpd.vendor = "Unknown";
			   }

			   try
			   {
			      object val = mo.Properties["Model"].Value;
				  vpd.model = (val == null ? "Unknown" : val.ToString());
				  if( vpd.model.Length == 0)
				     vpd.model = "Unknown";
				  vpd.model = ReplaceIlc(vpd.model);
			   }
			   catch( Exception )
			   {
			       vpd.model = "Unknown";
			   }

		   }

		   mos = new ManagementObjectSearcher("select SerialNumber from Win32_BIOS");
		   foreach( ManagementObject mo in mos.Get())
		   {
			   try
			   {
			      object val = mo.Properties["SerialNumber"].Value;
				  string _serial =  (val == null ? "Unknown" : val.ToString());
				  if( _serial.Length == 0)
				     _serial = "Unknown";
				  // A serial made only of spaces also counts as unknown; any other serial keeps
				  // its spaces.
				  string _serial2 = _serial.Replace(" ", "");
				  if(_serial2.Length == 0)
					 _serial = "Unknown";
				  vpd.serial = _serial;
				  vpd.serial = ReplaceIlc(vpd.serial);
			   }
			   catch( Exception )
			   {
			       vpd.serial = "Unknown";
			   }
		   }
		}
	}
}
