using LanguageExt;

namespace Elvera.Domain.TextChecking.Models
{
    /// <summary>
    /// An author or recipient of a text, as far as the text names them.
    /// </summary>
    public class PersonContextInfo
    {
        public PersonContextInfo(Option<string> name, Option<string> email)
        {
            Name = name;
            Email = email;
        }

        public Option<string> Name { get; }

        public Option<string> Email { get; }
    }
}
