/*
 * Stores one object of type T in a Word document as a set of document variables named after
 * dataObjectName. SetValue encodes the object to text with DocumentStorageConverter and splits it
 * into parts of at most MaxVariableSize characters. It writes each part, then writes an encoded
 * index holding the part count. GetValue reads the index, checks that every listed part exists,
 * joins the parts in order and decodes them. Every variable of this storage starts with one shared
 * prefix, and cleanup finds them by that prefix.
 */
using Elvera.AddIn.Model;

namespace Elvera.AddIn.Model.DocumentStorage
{
    using System;
    using System.Globalization;
    using Elvera.Batteries;
    using System.Collections.Generic;
    using System.Linq;
    using NetOffice.WordApi;
    using Word = NetOffice.WordApi;

    public class DocumentStorage<T> : IDocumentStorage<T>
    {
        // Note: The Open XML spec limits the amount of data per variable to 255. It seems, this isn't exact.
        // See this answer for a discussion: http://superuser.com/a/529004/303990
        private const int MaxVariableSize = 65280;

        [Serializable]
        protected class DataIndex
        {
            /// <summary>
            /// Number of part variables written by the last SetValue. Part names are numbered from
            /// 1 up to this value.
            /// </summary>
            public int DataPartCount;
        }

        /// <summary>
        /// For dataObjectName "x" these give index "__x__i", part 3 "__x_3" and prefix "__x_". The
        /// index name and every part name start with that prefix.
        /// </summary>
        private const string IndexVariableNameFormat = "__{0}__i";
        private const string PartVariableNameFormat = "__{0}_{1}";
        private const string VariableNamePrefixFormat = "__{0}_";

        private readonly string dataObjectName;
        private readonly string dataIndexVarName;

        private readonly string variableNamePrefix;
        private bool IsStorageVariable(string varName) => varName.StartsWith(variableNamePrefix);

        public DocumentStorage(string dataObjectName)
        {
            this.dataObjectName = dataObjectName;
            variableNamePrefix = string.Format(VariableNamePrefixFormat, dataObjectName);
            dataIndexVarName = string.Format(IndexVariableNameFormat, dataObjectName);
        }

        /// <summary>
        /// Returns the variable name for a data part.
        /// </summary>
        /// <param name="partNum">1 for the first part, 2 for the second part and so on.</param>
        /// <returns>variable name</returns>
        private string GetDataPartVariableName(int partNum)
        {
            return string.Format(PartVariableNameFormat, dataObjectName, partNum.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Checks whether the index data complies with the data that is actually present in the document.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private bool IsDataConsistent(Document doc, DataIndex index)
        {
            using (var docVariables = doc.Variables)
            {
                var varNames = new HashSet<string>(docVariables.Cast<Variable>().Select(v => v.Name));
                // Every part number from 1 to DataPartCount must have a variable. With
                // DataPartCount 0 the range is empty and the check passes.
                return Enumerable.Range(1, index.DataPartCount).All(idx => varNames.Contains(GetDataPartVariableName(idx)));
            }
        }

        public bool HasStoredData(Document doc)
        {
            try
            {
                // Only the index variable is read here. Whether the parts exist is checked by
                // GetValue, not by this method.
                doc.GetVariable(dataIndexVarName);
                return true;
            }
            catch (VariableIsMissingException)
            {
                return false;
            }
        }

        public T GetValue(Document doc)
        {
            DataIndex index;
            try
            {
                index = DocumentStorageConverter.DecodeObject<DataIndex>(doc.GetVariable(dataIndexVarName));
            }
            catch (VariableIsMissingException)
            {
                // A missing index is reported as no stored data. A present index whose parts are
                // missing gives DataCorruptionException instead.
                throw new NoStoredDataException();
            }

            if (!IsDataConsistent(doc, index))
            {
                throw new DataCorruptionException();
            }

            // Joins the parts in number order from 1 to DataPartCount, which rebuilds the encoded
            // string exactly as SetValue split it.
            var encodedObject = string.Concat(Enumerable.Range(1, index.DataPartCount)
                .Select(partNumber => doc.GetVariable(GetDataPartVariableName(partNumber))));

            return DocumentStorageConverter.DecodeObject<T>(encodedObject);
        }

        public void SetValue(Document doc, T obj)
        {
            var encodedData = DocumentStorageConverter.EncodeObject(obj);

            // Integer division plus one. 100 characters give 1 part, and 130000 give 2 parts of
            // 65280 and 64720. An exact multiple such as 65280 also gives 2 parts, the second one
            // empty.
            var dataPartCount = encodedData.Length / MaxVariableSize + 1;

            try
            {
                foreach (var partNumber in Enumerable.Range(1, dataPartCount))
                {
                    // Part n starts at (n-1)*MaxVariableSize and takes whatever remains of the
                    // string, up to MaxVariableSize characters.
                    var partialData = encodedData.Substring(
                        (partNumber - 1) * MaxVariableSize,
                        Math.Min(MaxVariableSize, encodedData.Length - (partNumber - 1)*MaxVariableSize));

                    doc.SetVariable(GetDataPartVariableName(partNumber), partialData);
                }
                // The index is written only after every part has been written successfully.
                var index = new DataIndex { DataPartCount = dataPartCount };
                doc.SetVariable(dataIndexVarName, DocumentStorageConverter.EncodeObject(index));
            }
            catch
            {
                // On any failure, every variable with this storage's prefix is deleted, including
                // data stored earlier, and then the exception is rethrown.
                CleanUpVariables(doc);
                throw;
            }
        }

        public void RemoveStoredData(Document doc)
        {
            CleanUpVariables(doc);
        }

        private void CleanUpVariables(Document doc)
        {
            using (var variables = doc.Variables)
            {
                // The list snapshot is taken before deleting, so the COM collection is not
                // modified while it is being enumerated.
                foreach (Variable v in variables.Cast<Variable>().ToList())
                {
                    if (IsStorageVariable(v.Name))
                    {
                        v.Delete();
                    }
                }
            }
        }
    }
}
