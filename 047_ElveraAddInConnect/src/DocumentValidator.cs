using System;
using Elvera.AddIn.Interfaces;
using Elvera.Batteries;
using Elvera.Logging;
using LanguageExt;
using NetOffice.WordApi;
using NetOffice.WordApi.Enums;
using static LanguageExt.Prelude;

namespace Elvera.AddIn.Connect
{
    /// <summary>
    /// Whether a document may be checked: read-only, restricted editing and rights management
    /// (Azure Information Protection) are read from Office when the validator is made; None where
    /// Office could not tell.
    /// </summary>
    public class DocumentValidator : IDocumentValidator
    {
        private readonly ILoggerEx log;
        private readonly ObservableProperty<Option<bool>> documentIsReadonly;
        private readonly ObservableProperty<Option<bool>> documentIsProtected;
        private readonly ObservableProperty<Option<bool>> documentIsAzureProtected;

        public DocumentValidator(Document underlyingDocument, OfficeApplicationType applicationType, ILoggerEx log)
        {
            this.log = log;
            // Word's documents and Outlook's mail editors (Word documents too) are read alike.
            documentIsReadonly = new ObservableProperty<Option<bool>>(Read(() => underlyingDocument.ReadOnly));
            documentIsProtected = new ObservableProperty<Option<bool>>(Read(() => underlyingDocument.ProtectionType != WdProtectionType.wdNoProtection));
            documentIsAzureProtected = new ObservableProperty<Option<bool>>(Read(() => underlyingDocument.Permission.Enabled));
        }

        public IObservableProperty<Option<bool>> DocumentIsReadonly => documentIsReadonly;
        public IObservableProperty<Option<bool>> DocumentIsProtected => documentIsProtected;
        public IObservableProperty<Option<bool>> DocumentIsAzureProtected => documentIsAzureProtected;

        public void Dispose()
        {
            documentIsReadonly.Dispose();
            documentIsProtected.Dispose();
            documentIsAzureProtected.Dispose();
        }

        private Option<bool> Read(Func<bool> property)
        {
            try
            {
                return Some(property());
            }
            catch (Exception e)
            {
                log.DebugException("Couldn't read the document's state.", e);
                return None;
            }
        }
    }
}
