// Stand-in for Office's object model: what an add-in implements to give Office its ribbon.
namespace NetOffice.OfficeApi
{
    public interface IRibbonExtensibility
    {
        /// <summary>The ribbon XML for one kind of window (e.g. "Microsoft.Word.Document").</summary>
        string GetCustomUI(string ribbonId);
    }
}
