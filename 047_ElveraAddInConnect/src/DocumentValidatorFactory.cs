/*
 * Resolves a document validator from the Ninject kernel for a given Word document and Office
 * application type.
 */
using Elvera.AddIn.Interfaces;
using Ninject;
using Ninject.Activation;
using Ninject.Parameters;
using NetOffice.WordApi;

namespace Elvera.AddIn.Connect
{
    public class DocumentValidatorFactory : IDocumentValidatorFactory
    {
        private readonly IContext context;

        public DocumentValidatorFactory(IContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Both arguments bind by constructor parameter name, underlyingDocument and
        /// applicationType; renaming either one there breaks resolution.
        /// </summary>
        public IDocumentValidator CreateDocumentValidator(Document document, OfficeApplicationType applicationType)
        {
            return context.Kernel.Get<IDocumentValidator>(
                new ConstructorArgument("underlyingDocument", document),
                new ConstructorArgument("applicationType", applicationType));
        }
    }
}
