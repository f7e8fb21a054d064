namespace Elvera.Domain.Models.Transforms.QuillContentTypes.DateTime
{
    /// <summary>
    /// The settings of a date-time item, which QuillDateTimeContent holds.
    /// </summary>
    public sealed class DateTimeProperties
    {
    }
}
