// Stand-in for Office's object model: Word's Selection, the selection of a window.
using System;
using System.Runtime.InteropServices;
using System.Threading;
using NetOffice.StandIn;
using NetOffice.WordApi.Enums;

namespace NetOffice.WordApi
{
    public class Selection : COMObject
    {
        public Selection(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        private SelectionModel Model => Proxy<SelectionModel>("Selection");

        /// <summary>A range over what is selected now; it does not follow the selection.</summary>
        public Range Range => new Range(this, Model.Window.Document.NewSpan(Model.Span.Start, Model.Span.End));

        public Document Document => new Document(this, Model.Window.Document);

        public void SetRange(int start, int end) => Model.SetRange(start, end);

        public void TypeText(string text) => Model.TypeText(text);

        public void TypeBackspace() => Model.TypeBackspace();

        /// <summary>Pastes the text on the clipboard over the selection.</summary>
        public void PasteAndFormat(WdRecoveryType type)
        {
            var text = ClipboardText();
            if (string.IsNullOrEmpty(text))
            {
                throw new COMException("This method or property is not available because the Clipboard is empty or not valid.", unchecked((int)0x800A1066));
            }

            Model.TypeText(text);
        }

        private static string ClipboardText()
        {
            string text = null;
            var reader = new Thread(() =>
            {
                try
                {
                    text = System.Windows.Forms.Clipboard.GetText();
                }
                catch (Exception)
                {
                    text = null;
                }
            });
            reader.SetApartmentState(ApartmentState.STA);
            reader.Start();
            reader.Join();
            return text;
        }
    }
}
