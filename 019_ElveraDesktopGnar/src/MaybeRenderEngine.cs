namespace Elvera.Desktop.Gnar
{
    public enum MaybeRenderEngine
    {
        None,
        Undetermined,
        Android
    }
}
