// Stand-in for Office's object model: Word's WdStoryType, the members the add-in uses, with Word's values.
namespace NetOffice.WordApi.Enums
{
    public enum WdStoryType
    {
        wdMainTextStory = 1,
    }
}
