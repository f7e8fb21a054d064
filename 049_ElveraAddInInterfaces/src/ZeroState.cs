namespace Elvera.AddIn.Interfaces {
    public enum ZeroState {
        Empty,
        NoIssueFound,
        AllFixed
    }
}
