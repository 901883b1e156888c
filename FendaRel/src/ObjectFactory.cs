/*
 * Creates an instance of a named class from an assembly file in the application's base directory
 * and returns the unwrapped object.
 */
using System;

using System.IO;






using System.Runtime.Remoting;

using System.Runtime.Remoting.Messaging;



namespace FendaRel
{
	public class ObjectFactory
	{
		public static object LoadObject(string assemblyName, string className)
		 {
			string path = AppDomain.CurrentDomain.BaseDirectory;

			path = Path.Combine(path, assemblyName);

			// className must be the type's full name. The call throws if the file or the type
			// cannot be found.
			ObjectHandle objectHandle = Activator.CreateInstanceFrom(path, className);

			return objectHandle.Unwrap();
		}

	}

}
