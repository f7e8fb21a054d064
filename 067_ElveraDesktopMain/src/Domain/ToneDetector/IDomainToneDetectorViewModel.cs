namespace Elvera.Desktop.Main.Domain.ToneDetector
{
    /// <summary>
    /// TODO
    /// </summary>
    public interface IDomainToneDetectorViewModel
    {
    }
}
