// Stand-in for Office's object model: Word's Options.
using NetOffice.StandIn;

namespace NetOffice.WordApi
{
    public class Options : COMObject
    {
        public Options(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        public bool DisplayPasteOptions
        {
            get => Proxy<WordHost>(nameof(DisplayPasteOptions)).DisplayPasteOptions;
            set => Proxy<WordHost>(nameof(DisplayPasteOptions)).DisplayPasteOptions = value;
        }
    }
}
