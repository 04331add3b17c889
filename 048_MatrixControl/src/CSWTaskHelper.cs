/*
 * Saves and loads a single string in a task file through BinaryFormatter. WriteTsk serializes the
 * given name into the file at filePath, and ReadTsk reads it back into the ref argument. Both
 * report success through the bool return and put any exception message into msg instead of
 * throwing.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace MatrixControl
{
    public class CSWTaskHelper
    {
        public bool WriteTsk(string filePath, string fileName, ref string msg)
        {
            bool result = false;
            FileStream myFileStream = null;
            try
            {
                // FileMode.Create replaces any existing file, so a write that fails after this
                // point can leave the file empty.
                myFileStream = new FileStream(filePath, FileMode.Create);
                BinaryFormatter myBinaryFormatter = new BinaryFormatter();
                myBinaryFormatter.Serialize(myFileStream, fileName);
                result = true;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            finally
            {
                if (myFileStream != null)
                    myFileStream.Close();
            }
            return result;
        }

        public bool ReadTsk(string filePath, ref string fileName, ref string msg)
        {
            bool result = false;
            FileStream myFileStream = null;
            try
            {
                myFileStream = new FileStream(filePath, FileMode.Open);
                BinaryFormatter myBinaryFormatter = new BinaryFormatter();
                // The binder throws for any type it is asked to resolve, so only content that
                // needs no type lookup, such as a plain string, can be read back.
                myBinaryFormatter.Binder = new StringOnlyBinder();
                // An empty file skips deserialization and still returns true, leaving fileName as
                // the caller passed it.
                if (myFileStream.Position < myFileStream.Length)
                {
                    fileName = (string)myBinaryFormatter.Deserialize(myFileStream);
                }
                result = true;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                fileName = "";
            }
            finally
            {
                if (myFileStream != null)
                    myFileStream.Close();
            }
            return result;
        }

        private sealed class StringOnlyBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                throw new SerializationException("Unexpected type in task file: " + typeName);
            }
        }
    }
}
