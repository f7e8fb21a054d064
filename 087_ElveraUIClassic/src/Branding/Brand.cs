namespace Elvera.Branding
{
    /// <summary>
    /// The product as it runs here: Elvera, made by Elvera.
    /// </summary>
    public sealed class Brand : IBrand
    {
        public BrandIdentity Identity => BrandIdentity.Elvera;

        public string ProductName => "Elvera";

        public string CompanyName => "Elvera";
    }
}
