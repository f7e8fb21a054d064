namespace Elvera.Common.Logging
{
    public interface ISensitiveDataObfuscator
    {
        string Obfuscate(string sensitiveText);
    }
}
