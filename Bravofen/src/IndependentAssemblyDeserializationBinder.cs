using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Bravofen
{
    /// <summary>
    /// Resolves serialized types by the simple name of their assembly, so data written by another
    /// version of an assembly still deserializes.
    /// </summary>
    public class IndependentAssemblyDeserializationBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            string simpleName = new AssemblyName(assemblyName).Name;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.GetName().Name == simpleName)
                {
                    Type type = assembly.GetType(typeName);
                    if (type != null)
                    {
                        return type;
                    }
                }
            }

            // Not loaded yet: let the formatter load it the usual way.
            return null;
        }
    }
}
