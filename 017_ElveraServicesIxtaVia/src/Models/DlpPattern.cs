namespace Elvera.Services.IxtaVia.Models
{
    /// <summary>
    /// One sensitive-data pattern: a regular expression, the prefixes one of which must come before
    /// it (none means any), and its priority (lower wins).
    /// </summary>
    public class DlpPattern
    {
        public string Regex { get; set; }

        public string[] Prefixes { get; set; } = new string[0];

        public int Priority { get; set; }
    }
}
