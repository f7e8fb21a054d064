/*
 * Reads and writes named Word document variables and reads custom document properties without
 * early-bound property wrappers. SetVariable replaces a variable by deleting it and adding it
 * again. GetVariable turns the COM error for an absent variable into VariableIsMissingException,
 * which DocumentStorage catches to detect that nothing is stored. DocumentPropertiesWrapper walks
 * the custom property collection through late-bound reflection calls and yields name/value pairs.
 */
using System.Runtime.InteropServices;
using NetOffice.WordApi;

namespace Elvera.AddIn.Model.DocumentStorage
{
    using System;
    using Elvera.Batteries;
    using Word = NetOffice.WordApi;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;

    public static class DocumentExtensions
    {
        private static class HResult
        {
            /// <summary>
            /// COM HRESULT that both variable methods treat as meaning no variable of the requested
            /// name exists.
            /// </summary>
            public const Int32 ObjectHasBeenDeleted = unchecked((int)0x800A16C1);
        }

        public static void SetVariable(this Document doc, string varName, string data)
        {
            // The variables collection and the looked-up variable are both COM proxies, and the
            // using blocks dispose them once the call is done.
            using (var variables = doc.Variables)
            {
                using (var variable = variables[varName])
                {
                    try
                    {
                        // Deleting first makes the Add below act as an overwrite. When the name is
                        // absent, the delete fails with ObjectHasBeenDeleted and the error is
                        // ignored. Any other COM error is rethrown, so Add never runs.
                        variable.Delete();
                    }
                    catch (COMException e)
                    {
                        if (e.ErrorCode != HResult.ObjectHasBeenDeleted)
                        {
                            throw;
                        }
                    }
                }
                variables.Add(varName, data);
            }
        }

        public static string GetVariable(this Document doc, string varName)
        {
            using (var variables = doc.Variables)
            {
                using (var variable = variables[varName])
                {
                    try
                    {
                        // An absent variable surfaces here, as a COMException raised on reading
                        // Value.
                        return variable.Value;
                    }
                    catch (COMException e)
                    {
                        if (e.ErrorCode == HResult.ObjectHasBeenDeleted)
                        {
                            throw new VariableIsMissingException(varName);
                        }
                        throw;
                    }
                }
            }
        }

        public static DocumentPropertiesWrapper GetCustomProperties(this Document doc)
            => new DocumentPropertiesWrapper(doc.CustomDocumentProperties);
    }

    /// <summary>
    /// Prevents NetOffice from nagging about performance.
    /// </summary>
    public class DocumentPropertiesWrapper : IEnumerable<DocumentPropertyWrapper>
    {
        /// <summary>
        /// Late-bound custom properties collection, held as a plain object. Count treats null as an
        /// empty collection.
        /// </summary>
        private readonly object propertiesObject;

        public DocumentPropertiesWrapper(object propertiesObject)
        {
            this.propertiesObject = propertiesObject;
        }

        public int Count
        {
            get
            {
                var propsObj = this.propertiesObject;
                if (propsObj == null)
                {
                    return 0;
                }
                var type = propsObj.GetType();
                // Reads the Count property by reflection instead of through a typed wrapper.
                return (int) type.InvokeMember("Count", BindingFlags.GetProperty, null, propsObj, new object[0]);
            }
        }

        public IEnumerator<DocumentPropertyWrapper> GetEnumerator()
        {
            var count = this.Count;
            // The COM collection is indexed from 1, so i runs from 1 to Count inclusive. Count is
            // read once before the loop, and with Count 0 nothing is yielded.
            for (var i = 1; i <= count; i++)
            {
                var prop =
                    this.propertiesObject.GetType()
                        .InvokeMember("Item", BindingFlags.GetProperty, null, this.propertiesObject, new object[] {i});
                var type = prop.GetType();
                var name = (string) type.InvokeMember("Name", BindingFlags.GetProperty, null, prop, new object[0]);
                var val = type.InvokeMember("Value", BindingFlags.GetProperty, null, prop, new object[0]);
                yield return new DocumentPropertyWrapper(name, val);
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
