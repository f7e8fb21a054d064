namespace Elvera.Desktop.Gnar
{
    public enum LongFormToggleChoice
    {
        LongFormOn,
        LongFormOff
    }
}
