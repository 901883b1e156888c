using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Reflection;

namespace Bravofen
{
    /// <summary>
    /// Class for deep cloning (works for complex/nested objects).
    /// See https://stackoverflow.com/questions/23893380/what-does-memory-stream-position-0-do.
    /// </summary>
    public static class Cloner
    {
        public static object Clone(object obj)
        {
            IFormatter binaryFormatter = new BinaryFormatter();  //Move this line outside the Clone method to store it in a private member variable if you want to keep the original Binary formatter and reuse it in all future methods.
            using (Stream memStream = new MemoryStream())
            {
                binaryFormatter.Serialize(memStream, obj);
                // The binder is attached only after serializing, because it affects only the
                // Deserialize call.
                binaryFormatter.Binder = new IndependentAssemblyDeserializationBinder();  //Move this line outside the Clone method to store is in a private member variable if you want to keep the original Binder and reuse it in all future methods.
                memStream.Seek(0, SeekOrigin.Begin);
                // Rewinding matters because Serialize leaves the stream position at its end, so
                // deserializing without it would start reading past the written data.
                return binaryFormatter.Deserialize(memStream);
            }
        }
        /// <summary>
        /// Generic convenience overload that casts the result of the object version back to T.
        /// </summary>
        public static T Clone<T>(T obj)
        {
            return (T)Clone((object)obj);
        }
    }
}
