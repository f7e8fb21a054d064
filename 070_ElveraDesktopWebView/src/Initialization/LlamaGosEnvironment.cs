/*
 * Supplies the GOS runtime with fixed Windows client identity values, the version, container,
 * environment and user values passed in, a logger factory, and URL opening. Opening a URL goes
 * either to the premium upgrade flow or to the external browser. All state is set once in the
 * constructor and is read-only afterwards.
 */
using System;
using Elvera.Desktop.WebView.GosHandlers;
using Elvera.Desktop.WebView.Move.Abstractions;
using Elvera.Services.Premium;
using Elvera.Utils;

namespace Elvera.Desktop.WebView.Initialization;

public class LlamaGosEnvironment : IGOSEnvironment
{
    private readonly bool _enhancedDebugLoggingEnabled;
    private readonly IPremiumController _premiumController;
    private readonly IWebHelper _webHelper;
    

    public LlamaGosEnvironment(
        string clientVersion,
        string containerId,  // Guid
        string environment,
        string userId,
        IWebHelper webHelper,
        IPremiumController premiumController,
        bool enhancedDebugLoggingEnabled
    )
    {
        ClientName = "windows";
        ClientType = "windowsExtension";
        ClientVersion = clientVersion;
        ContainerId = containerId;
        Environment = environment;
        // Debug mode is fixed off here, whatever enhancedDebugLoggingEnabled is; that flag only
        // reaches the loggers.
        IsDebugMode = false;
        UserId = userId;
        _webHelper = webHelper;
        _premiumController = premiumController;
        _enhancedDebugLoggingEnabled = enhancedDebugLoggingEnabled;
    }

    public string ClientName { get; }
    public string ClientType { get; }
    public string ClientVersion { get; }
    public string ContainerId { get; }
    public string Environment { get; }
    public string UserId { get; }
    public bool IsDebugMode { get; }

    public IGOSLogger MakeLogger(string name)
    {
        // Each call builds a new logger that carries the same enhanced-logging flag.
        return new LlamaGOSLogger(name, _enhancedDebugLoggingEnabled);
    }

    /// <summary>
    /// Opens the URL in the browser, or requests an upgrade when the URL starts the upgrade flow
    /// </summary>
    public void OpenUrl(Uri url, bool isUpgradeFlowInitiator)
    {
        if (isUpgradeFlowInitiator)
        {
            // The upgrade request is started and not awaited, so OpenUrl returns before the
            // upgrade finishes.
            _premiumController.RequestUpgrade(url, false, false).Start();
        }
        else
        {
            _webHelper.OpenUriInBrowser(url);
        }
    }
}
