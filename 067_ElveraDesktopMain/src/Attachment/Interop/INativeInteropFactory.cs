namespace Elvera.Desktop.Attachment.Interop
{
    /// <summary>
    /// The native side of the attachment: its hooks into other applications.
    /// </summary>
    public interface INativeInteropFactory
    {
        /// <summary>
        /// Turns the timing of the hooks' callbacks on or off.
        /// </summary>
        void SetHooksMeasurementState(bool enabled);
    }
}
