/*
 * Resolves a text extractor for a Word document from the Ninject kernel, with a new resolution per
 * call.
 */
using Elvera.AddIn.Interfaces;
using Ninject;
using Ninject.Activation;
using Ninject.Parameters;
using NetOffice.WordApi;

namespace Elvera.AddIn.Connect
{
    public class DocumentTextExtractorFactory : IDocumentTextExtractorFactory
    {
        private readonly IContext context;

        public DocumentTextExtractorFactory(IContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Ninject matches the argument by name, so the extractor's constructor must name its
        /// document parameter underlyingDocument.
        /// </summary>
        public IDocumentTextExtractor CreateDocumentTextExtractor(Document document)
        {
            return context.Kernel.Get<IDocumentTextExtractor>(new ConstructorArgument("underlyingDocument", document));
        }
    }
}
