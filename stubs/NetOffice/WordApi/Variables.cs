// Stand-in for Office's object model: Word's Variables, the named strings stored in a document.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using NetOffice.StandIn;

namespace NetOffice.WordApi
{
    public class Variables : COMObject, IEnumerable<Variable>
    {
        public Variables(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        private WordDoc Doc => Proxy<WordDoc>("Variables");

        /// <summary>The variable of that name; a missing one fails only when it is used.</summary>
        public Variable this[string name] => new Variable(this, new VariableRef(Doc, name));

        /// <summary>Adds a variable; a name already held fails, as in Word.</summary>
        public Variable Add(string name, object value = null)
        {
            var doc = Doc;
            if (new VariableRef(doc, name).Index >= 0)
            {
                throw new COMException("This variable name already exists.", unchecked((int)0x800A1784));
            }

            doc.Variables.Add(new KeyValuePair<string, string>(name, value?.ToString() ?? string.Empty));
            doc.Saved = false;
            return this[name];
        }

        public IEnumerator<Variable> GetEnumerator()
        {
            var doc = Doc;
            return doc.Variables.ToList().Select(v => new Variable(this, new VariableRef(doc, v.Key))).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
