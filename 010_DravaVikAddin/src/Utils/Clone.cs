/*
 * Deep-copies an object by writing it with DataContractSerializer into a memory stream and reading
 * it back. Object references are preserved, so shared and circular references are kept in the
 * copy. The runtime type must be serializable by DataContractSerializer, and a serialization
 * failure is written to the console and rethrown.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace DravaVik.Addin.Utils
{
    public static class Clone
    {
        /// <summary>
        /// 深度复制
        /// </summary>
        /// <param name="obj">Deep clone any object using MemoryStream and DataContractSerializer.</param>
        /// <returns></returns>
        public static object DepthClone(this object obj)
        {
            // Null input returns null without serializing.
            if (obj == null) return null;
            object returen = new object();
            using (Stream memStream = new MemoryStream())
            {
                var serializer = new DataContractSerializer(obj.GetType(), new DataContractSerializerSettings { PreserveObjectReferences = true });
                try
                {
                    serializer.WriteObject(memStream, obj);
                    // Rewinds the stream so ReadObject starts at the beginning of the data just
                    // written.
                    memStream.Seek(0, SeekOrigin.Begin);
                    returen = serializer.ReadObject(memStream);
                }
                catch (SerializationException serEx)
                {
                    Console.WriteLine("Failed to serialize. Reason: " + serEx.Message);
                    throw;
                }
            }
            return returen;
        }
    }
}
