/*
 * None, HasFixed and NoAdvancedIssues share other members' values, so switches cannot tell them
 * apart.
 */
namespace Elvera.AddIn.Interfaces {
    public enum ZeroState {
        Empty,
        NoIssueFound,
        AllFixed,
        None = Empty,
        HasFixed = AllFixed,
        NoAdvancedIssues = NoIssueFound
    }
}
