namespace Elvera.Services.CoreApi.Messages
{
    /// <summary>
    /// Adds a word to the user's dictionary; the service then drops the alerts on that word.
    /// </summary>
    public class AddToDictionaryMessage : CapiMessage
    {
        public readonly string Action = "add_to_dict";

        public string Word;
    }
}
