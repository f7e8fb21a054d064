namespace Elvera.AddIn.Interfaces {
    public interface IRootViewModel : IViewModel {
        OperationMode CurrentOperationMode { get; }

        IConnectionStatusViewModel ConnectionStatus { get; }

        IRibbonViewModel RibbonViewModel { get; }

        IPaidModeViewModel PaidModeViewModel { get; }

        ITrialModeViewModel TrialModeViewModel { get; }

        ISettingsViewModel SettingsViewModel { get; }

        UnifiedSigninTypes UnifiedSigninType { get; }

        bool IsUnifiedSigninWebview { get; }
    }
}
