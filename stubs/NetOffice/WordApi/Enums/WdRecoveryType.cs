// Stand-in for Office's object model: Word's WdRecoveryType, the members the add-in uses, with Word's values.
namespace NetOffice.WordApi.Enums
{
    public enum WdRecoveryType
    {
        wdFormatOriginalFormatting = 16,
    }
}
