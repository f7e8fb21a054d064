/*
 * Top-level view model: current operation mode, connection status, the ribbon, paid, trial and
 * settings child view models, and the sign-in variant in use.
 */
namespace Elvera.AddIn.Interfaces {
    public interface IRootViewModel : IViewModel, System.IDisposable {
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
