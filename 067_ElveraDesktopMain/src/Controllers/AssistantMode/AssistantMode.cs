/*
 * Lists the assistant modes a provider can report or store as a preference.
 */
namespace Elvera.Desktop.Main.Controllers.AssistantMode
{
    public enum AssistantMode
    {
        ShortForm,
        ShortFormFeed,
        LongForm
    }
}
