// Stand-in for Office's object model: what an add-in implements to create custom task panes.
namespace NetOffice.OfficeApi
{
    public interface ICustomTaskPaneConsumer
    {
        /// <summary>Office hands the add-in its task pane factory (wrap it with ICTPFactory).</summary>
        void CTPFactoryAvailable(object ctpFactoryInst);
    }
}
