// Stand-in for Office's object model: Word's Variable.
using System.Collections.Generic;
using NetOffice.StandIn;

namespace NetOffice.WordApi
{
    public class Variable : COMObject
    {
        public Variable(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        private VariableRef Ref => Proxy<VariableRef>("Variable");

        public string Name => Ref.Doc.Variables[Ref.RequireIndex()].Key;

        public string Value
        {
            get => Ref.Doc.Variables[Ref.RequireIndex()].Value;
            set
            {
                var variable = Ref;
                variable.Doc.Variables[variable.RequireIndex()] = new KeyValuePair<string, string>(variable.Name, value);
                variable.Doc.Saved = false;
            }
        }

        public void Delete()
        {
            var variable = Ref;
            variable.Doc.Variables.RemoveAt(variable.RequireIndex());
            variable.Doc.Saved = false;
        }
    }
}
