/*
 * Diagnostic view model offering six commands, each installing one focus-change listener that logs
 * what it sees. Scenarios one to three subscribe through a UI Automation focus-changed handler,
 * and scenarios four to six through a WinEvent hook for object-focus events. Each scenario adds
 * its own extra lookup per event. Starting any scenario first stores the command parameter as the
 * current name and disposes the previous listener, so at most one listener is live at a time, and
 * Dispose releases that listener.
 */
using System;
using System.Windows.Input;
using Elvera.Common.Logging;
using Elvera.Utils.Automation.Accessible2;
using Elvera.Utils.Automation.UIAutomation;
using Elvera.Desktop.Attachment.UIAutomation.Hooks;
using Elvera.Env.PInvoke;
using Elvera.Env.WinEvents.Hooks;
using Elvera.UI.Common.Utils.Commands;
using Microsoft.Xaml.Behaviors.Input;

namespace Elvera.UI.Classic.Settings.Service
{
  public class FocusChangedDiagnosticsViewModel : ViewModelBase, IDisposable
  {
    static readonly ILogger _logger = LoggingManager.GetLogger<FocusChangedDiagnosticsViewModel>();

    private readonly IWinEventHookFactory _winEventHookFactory;
    private readonly IAutomationContext _automationContext;
    private readonly IWinApi _winApi;
    private readonly IAutomationNative _automationNative;

    private ICommand _scenario1Command;
    private ICommand _scenario2Command;
    private ICommand _scenario3Command;
    private ICommand _scenario4Command;
    private ICommand _scenario5Command;
    private ICommand _scenario6Command;
    private string _currentCommandName;

    private IDisposable _disposable;

    public FocusChangedDiagnosticsViewModel(IWinEventHookFactory winEventHookFactory, IAutomationContext automationContext, IWinApi winApi, Desktop.Attachment.Interop.INativeInteropFactory automationNative)
    {
      // Reset runs before the dependencies are assigned; it only touches the name and the listener
      // field, and the field is still null here.
      Reset();

      _winEventHookFactory = winEventHookFactory;
      _automationContext = automationContext;
      _winApi = winApi;

      // The native automation helper is created once here and reused by scenario six on every
      // event.
      _automationNative = automationNative.CreateAutomationNative();
    }

    public ICommand Scenario1Command => GetCommand(ref _scenario1Command, Scenario1CommandExecute);

    public ICommand Scenario2Command => GetCommand(ref _scenario2Command, Scenario2CommandExecute);

    public ICommand Scenario3Command => GetCommand(ref _scenario3Command, Scenario3CommandExecute);

    public ICommand Scenario4Command => GetCommand(ref _scenario4Command, Scenario4CommandExecute);

    public ICommand Scenario5Command => GetCommand(ref _scenario5Command, Scenario5CommandExecute);

    public ICommand Scenario6Command => GetCommand(ref _scenario6Command, Scenario6CommandExecute);

    public string CurrentCommandName
    {
      get => _currentCommandName;
      set => SetProperty(ref _currentCommandName, value);
    }

    /// <summary>
    /// Clearing the field after disposing makes a second call, or a Reset with no active listener,
    /// do nothing.
    /// </summary>
    public void Dispose()
    {
      _disposable?.Dispose();
      _disposable = null;
    }

    /// <summary>
    /// Called at the start of every scenario so the old listener is torn down before the new one is
    /// stored in the same field.
    /// </summary>
    private void Reset(string currentName = "")
    {
      CurrentCommandName = currentName;
      Dispose();
    }

    private void Scenario1CommandExecute(object parameter)
    {
      const string logPrefix = nameof(Scenario1CommandExecute);

      // Baseline UI Automation run: the extra action is empty, so each event logs only its
      // numbered line.
      GenericScenarioUai(parameter, logPrefix, (_, _) => { });
    }

    private void Scenario2CommandExecute(object parameter)
    {
      const string logPrefix = nameof(Scenario2CommandExecute);

      GenericScenarioUai(parameter, logPrefix, (prefix, element) =>
      {
        // Reads the process id from the focused element itself.
        var processId = element.CurrentProcessId;
        _logger.Debug($"{prefix}. OnFocusChanged. ProcessId: {processId}");
      });
    }

    private void Scenario3CommandExecute(object parameter)
    {
      const string logPrefix = nameof(Scenario3CommandExecute);

      GenericScenarioUai(parameter, logPrefix, (prefix, element) =>
      {
        var nativeWindowHandle = element.CurrentNativeWindowHandle;
        _logger.Debug($"{prefix}. OnFocusChanged. NativeWindowHandle: {nativeWindowHandle}");
      });
    }

    private void Scenario4CommandExecute(object parameter)
    {
      const string logPrefix = nameof(Scenario4CommandExecute);

      // Baseline WinEvent run: the extra action is empty, so each event logs only its numbered
      // line.
      GenericScenarioIa2(parameter, logPrefix, (_, _, _, _, _) => { });
    }

    private void Scenario5CommandExecute(object parameter)
    {
      const string logPrefix = nameof(Scenario5CommandExecute);

      GenericScenarioIa2(parameter, logPrefix, (prefix, _, hwnd, _, _) =>
      {
        // Here the process id comes from the window handle through the Win32 call, not from an
        // automation element.
        _winApi.GetWindowThreadProcessId(hwnd, out var processId);
        _logger.Debug($"{prefix}. OnWinEvent. ProcessId: {processId}");
      });
    }

    private void Scenario6CommandExecute(object parameter)
    {
      const string logPrefix = nameof(Scenario6CommandExecute);

      GenericScenarioIa2(parameter, logPrefix, (prefix, _, hwnd, idObject, idChild) =>
      {
        _winApi.GetWindowThreadProcessId(hwnd, out var processId);
        _logger.Debug($"{prefix}. OnWinEvent. ProcessId: {processId}");

        // The chain goes from the window, object and child ids to a native accessible object, then
        // to IAccessible, then to a UI Automation element; each step logs and returns early if it
        // yields nothing.
        var accessibleObject = _automationNative.AccessibleObjectFromEvent(hwnd, idObject, idChild, out var _);
        if (accessibleObject == null)
        {
          _logger.Debug($"{prefix}. OnWinEvent. Accessible is null");
          return;
        }

        if (accessibleObject is not UIAutomationClient.IAccessible accessible1)
        {
          _logger.Debug($"{prefix}. OnWinEvent. Accessible1 is null");
          return;
        }

        // Passing idChild asks for the element of the child the event named, not only its
        // container.
        var element = _automationContext.Client.ElementFromIAccessible(accessible1, idChild);
        if (element == null)
          _logger.Debug($"{prefix}. OnWinEvent. IUAutomationElement is null");
        else
          _logger.Debug($"{prefix}. OnWinEvent. IUAutomationElement is NOT NULL");
      });
    }

    private void GenericScenarioIa2(
      object parameter,
      string logPrefix,
      Action<string, PInvoke.User32.WindowsEventHookType, nint, int, int> onFocusAdditionalActions)
    {
      // A null parameter becomes an empty name, so a button bound without a command parameter
      // shows no current name.
      var currentName = parameter?.ToString() ?? string.Empty;
      Reset(currentName);

      _logger.Debug($"{logPrefix}. Init");

      // The callback captures this counter, so each run starts from zero and numbers its events,
      // for example Scenario5CommandExecute[1] and then [2].
      var index = 0;

      _disposable = _winEventHookFactory.Create(
          (eventId, hwnd, idObject, idChild) =>
          {
            // The hook is created for EVENT_OBJECT_FOCUS, and the callback checks the event id
            // again so that only focus events are counted.
            if (eventId == PInvoke.User32.WindowsEventHookType.EVENT_OBJECT_FOCUS)
              try
              {
                // Any exception from logging or the extra action is logged as a warning with the
                // current index and then swallowed, so it does not leave the hook callback.
                index++;
                _logger.Debug($"{logPrefix}[{index}]. OnWinEvent. {hwnd}, {idObject}, {idChild}");
                onFocusAdditionalActions.Invoke($"{logPrefix}[{index}]", eventId, hwnd, idObject, idChild);
              }
              catch (Exception e)
              {
                _logger.Warn(e, $"{logPrefix}[{index}]. OnWinEvent Error.");
              }
          },
          PInvoke.User32.WindowsEventHookType.EVENT_OBJECT_FOCUS,
          nameof(FocusChangedDiagnosticsViewModel));
    }

    private void GenericScenarioUai(
      object parameter,
      string logPrefix,
      Action<string, UIAutomationClient.IUIAutomationElement> onFocusAdditionalActions)
    {
      var currentName = parameter?.ToString() ?? string.Empty;
      Reset(currentName);

      _logger.Debug($"{logPrefix}. Init");

      var index = 0;
      // A new hook factory is made on every run; the handler it returns goes into the shared field
      // so that the next Reset or Dispose can release it.
      var focusChangedHandler = new UiautomationHookFactory();
      _disposable = focusChangedHandler.CreateFocusChangedHandler(
          element =>
          {
            // Exceptions are caught per event and logged with the event number, so one failing
            // lookup does not stop the later events from being logged.
            try
            {
              index++;
              _logger.Debug($"{logPrefix}[{index}]. OnFocusChanged.");

              onFocusAdditionalActions.Invoke($"{logPrefix}[{index}]", element);
            }
            catch (Exception e)
            {
              _logger.Warn(e, $"{logPrefix}[{index}]. OnFocusChanged Error.");
            }
          },
          _automationContext,
          null,
          nameof(FocusChangedDiagnosticsViewModel));
    }
  }
}
