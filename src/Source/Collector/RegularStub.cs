/*
 * Loads the assembly at name and calls each public method named Execute it finds, passing path as
 * the only argument. Every Execute must be static; a non-static one ends the run with -1. Any
 * other exception, including a return value that is not an int, gives -2. Otherwise the result is
 * 0.
 */
using System;
using System.Reflection;
using System.Management;

namespace Source.Collector
{
	/// <summary>
	/// Summary description for RegularStub.
	/// </summary>
	class RegularStub
	{
      

	   private static int RtlExecute(string name, string path)
	   {
		   Assembly assembly = Assembly.LoadFile(name);
		   Type[] types = assembly.GetTypes();
		   foreach( Type each in types)
		   {

			   MethodInfo[] methods = each.GetMethods();
			   foreach( MethodInfo m in methods)
			   {
				   if(m.Name.Equals("Execute"))
				   {

					   if(m.IsStatic == false)
							throw new NotImplementedException("Execute static method not be implemented");


		               object ret = m.Invoke(null, new object[]{path});
					   // A zero result only stops the scan of the current type's methods; later
					   // types are still searched.
					   if((int)ret == 0)
						   break;
				   }
			   }
		   }
		   return 0;
	   }
	   public static int StubExecute(string name, string path)
	   {
		   try
		   {
			   return RtlExecute(name, path);
		   }
		   catch(NotImplementedException)
		   {
			   return -1;
		   }
		   catch(Exception)
		   {
			   return -2;
		   }
	   }


	}
}
