// Stand-in for Office's object model: what every Office application answers, whichever wrapper asks.
namespace NetOffice.StandIn
{
    internal interface IOfficeApplication
    {
        string Name { get; }

        string Version { get; }
    }
}
