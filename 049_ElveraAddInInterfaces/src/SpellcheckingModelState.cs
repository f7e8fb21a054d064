namespace Elvera.AddIn.Interfaces {
    public enum SpellcheckingModelState {
        NotStarted, Checking, Stopped, CheckFinished, Error, Closed, Disconnect
    }
}
