// Stand-in for Office's object model: Word's WdProtectionType, with Word's values.
namespace NetOffice.WordApi.Enums
{
    public enum WdProtectionType
    {
        wdNoProtection = -1,
        wdAllowOnlyRevisions = 0,
        wdAllowOnlyComments = 1,
        wdAllowOnlyFormFields = 2,
        wdAllowOnlyReading = 3,
    }
}
