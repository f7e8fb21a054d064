/*
 * Converts objects to and from the text kept in document variables. Encoding goes from object to
 * JSON with Newtonsoft.Json, then to UTF-8 bytes, then through GZip compression, then to Base64,
 * and decoding reverses each step. The file also defines the exceptions the storage code raises
 * for missing variables, missing data, corrupt data and type mismatches.
 */
using Elvera.AddIn.Model;

namespace Elvera.AddIn.Model.DocumentStorage
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Runtime.Serialization;
    using Elvera.Batteries;
    using Newtonsoft.Json;

    public class DocumentStorageConverter
    {
        #region Convert string to bytes
        //Little-Endian 
        public static byte[] StringToBytes(string str)
        {
            // Each UTF-16 char takes two bytes, so "ab" gives 4 bytes, copied raw in memory order.
            var bytes = new byte[str.Length * 2];
            Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        //Little-Endian
        public static string BytesToString(byte[] bytes)
        {
            // Expects an even byte count, such as StringToBytes produces. For example, 4 bytes
            // give 2 chars.
            var chars = new char[bytes.Length / 2];
            Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
            return new string(chars);
        }
        #endregion

        public static string EncodeBytes(byte[] input)
        {
            // Compresses first, then Base64-encodes the result so it becomes plain text that can
            // be stored as a variable value.
            return Convert.ToBase64String(Utils.CompressGZip(input));
        }

        public static byte[] DecodeBytes(string input)
        {
            using (var output = new MemoryStream())
            {
                // Reverses EncodeBytes by decoding the Base64 and then decompressing the GZip data
                // into output. The decompression stream is disposed before output is read.
                using (var decomStream = new GZipStream(new MemoryStream(Convert.FromBase64String(input)), CompressionMode.Decompress))
                {
                    decomStream.CopyTo(output);
                }
                return output.ToArray();
            }
        }
        /// <summary>
        /// Converts a serializable object to an encoded string.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string EncodeObject<T>(T obj)
        {
            // The object becomes a JSON string, then UTF-8 bytes, and those bytes go through
            // EncodeBytes.
            return EncodeBytes(System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(obj)));
        }

        public static T DecodeObject<T>(string str)
        {
            try
            {
                // Only JsonSerializationException is mapped to DataCorruptionException. Errors
                // from Base64 or GZip decoding propagate unchanged.
                return JsonConvert.DeserializeObject<T>(System.Text.Encoding.UTF8.GetString(DecodeBytes(str)));
            }
            catch (JsonSerializationException)
            {
                throw new DataCorruptionException();
            }
        }

        /// <summary>
        /// Allows all assembly versions. Whatever those are good for.
        /// </summary>
        private class AllowAllAssemblyVersionsDeserializationBinder : SerializationBinder
        {
            private readonly Type type;

            public AllowAllAssemblyVersionsDeserializationBinder(Type t)
            {
                this.type = t;
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                return this.type;
            }
        }
    }

    public class VariableIsMissingException : InvalidOperationException
    {
        public VariableIsMissingException(string varName)
            : base(string.Format("There's no variable named {0} in this document.", varName))
        {

        }
    }

    public class NoStoredDataException : InvalidOperationException
    {
        public NoStoredDataException()
            : base("The document doesn't contain any stored data.")
        {

        }
    }

    /// <summary>
    /// Derives from SerializationException, so callers that catch serialization errors also catch
    /// this one.
    /// </summary>
    public class DataCorruptionException : SerializationException
    {
        public DataCorruptionException()
            : base("Variable data storage is invalid.")
        {

        }
    }

    public class TypeMismatchException : SerializationException
    {
        /// <summary>
        /// Keeps both types for callers. The message names the actual type first and the expected
        /// type second.
        /// </summary>
        public readonly Type ExpectedType;
        public readonly Type ActualType;

        public TypeMismatchException(Type expected, Type actual)
            : base(string.Format("Data type mismatch. Actual data type {0} does not match expected type {1}.", actual.FullName, expected.FullName))
        {
            this.ExpectedType = expected;
            this.ActualType = actual;
        }
    }
}
