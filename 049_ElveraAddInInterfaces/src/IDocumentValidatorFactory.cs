/*
 * Creates a validator for a Word document, given the host application type.
 */
namespace Elvera.AddIn.Interfaces
{
    using NetOffice.WordApi;

    public interface IDocumentValidatorFactory
    {
        IDocumentValidator CreateDocumentValidator(Document document, OfficeApplicationType applicationType);
    }
}
