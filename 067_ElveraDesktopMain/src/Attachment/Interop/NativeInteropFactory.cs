using NLog;

namespace Elvera.Desktop.Attachment.Interop
{
    /// <summary>
    /// The attachment's hooks run in this process over UI Automation; their timing is written to
    /// the log while measurement is on.
    /// </summary>
    public sealed class NativeInteropFactory : INativeInteropFactory
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public bool IsHooksMeasurementEnabled { get; private set; }

        public void SetHooksMeasurementState(bool enabled)
        {
            IsHooksMeasurementEnabled = enabled;
            _logger.Debug("Hooks measurement {0}", enabled ? "on" : "off");
        }
    }
}
