// Stand-in for Office's object model: Word's StoryRanges (the documents here have the main story only).
using System.Runtime.InteropServices;
using NetOffice.StandIn;
using NetOffice.WordApi.Enums;

namespace NetOffice.WordApi
{
    public class StoryRanges : COMObject
    {
        public StoryRanges(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        public Range this[WdStoryType type]
        {
            get
            {
                var doc = Proxy<WordDoc>("StoryRanges");
                if (type != WdStoryType.wdMainTextStory)
                {
                    throw new COMException("The requested member of the collection does not exist.", unchecked((int)0x800A16C6));
                }

                return new Range(this, doc.NewSpan(0, doc.Length));
            }
        }
    }
}
