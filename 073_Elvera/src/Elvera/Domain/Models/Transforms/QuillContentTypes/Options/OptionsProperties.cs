namespace Elvera.Domain.Models.Transforms.QuillContentTypes.Options
{
    /// <summary>
    /// The settings of an options item, which QuillOptionsContent holds.
    /// </summary>
    public sealed class OptionsProperties
    {
    }
}
