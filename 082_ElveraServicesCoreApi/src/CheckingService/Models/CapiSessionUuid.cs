namespace Elvera.Services.CoreApi.CheckingService.Models
{
    /// <summary>
    /// The id the checking service gave a session.
    /// </summary>
    public sealed record CapiSessionUuid(string Value)
    {
        public static explicit operator string(CapiSessionUuid uuid) => uuid.Value;

        public override string ToString() => Value;
    }
}
