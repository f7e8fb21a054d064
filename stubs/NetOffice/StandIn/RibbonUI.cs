// Stand-in for Office's object model: the ribbon Office shows for an add-in.
namespace NetOffice.StandIn
{
    /// <summary>What the add-in asked of its ribbon (hand it over as <c>new NetOffice.OfficeApi.IRibbonUI(null, ribbon)</c>).</summary>
    public sealed class RibbonUI
    {
        /// <summary>How often the add-in had the ribbon ask again for its controls' state.</summary>
        public int Invalidations { get; internal set; }

        public string ActiveTab { get; internal set; }
    }
}
