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
    /// (Azure Information Protection) are read from Office each time they are asked for, and
    /// subscribers hear when a read finds one changed; None where Office could not tell.
    /// </summary>
    public class DocumentValidator : IDocumentValidator
    {
        private readonly ILoggerEx log;
        private readonly DocumentState documentIsReadonly;
        private readonly DocumentState documentIsProtected;
        private readonly DocumentState documentIsAzureProtected;

        public DocumentValidator(Document underlyingDocument, OfficeApplicationType applicationType, ILoggerEx log)
        {
            this.log = log;
            // Word's documents and Outlook's mail editors (Word documents too) are read alike.
            documentIsReadonly = new DocumentState(() => Read(() => underlyingDocument.ReadOnly));
            documentIsProtected = new DocumentState(() => Read(() => underlyingDocument.ProtectionType != WdProtectionType.wdNoProtection));
            documentIsAzureProtected = new DocumentState(() => Read(() => underlyingDocument.Permission.Enabled));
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

        /// <summary>A state of the document that is read from Office whenever its value is asked for.</summary>
        private sealed class DocumentState : IObservableProperty<Option<bool>>
        {
            private readonly Func<Option<bool>> read;
            private readonly ObservableProperty<Option<bool>> lastRead;

            public DocumentState(Func<Option<bool>> read)
            {
                this.read = read;
                lastRead = new ObservableProperty<Option<bool>>(read());
            }

            public Option<bool> Value
            {
                get
                {
                    var value = read();
                    lastRead.Set(value);
                    return value;
                }
            }

            public IObservable<Option<bool>> ObserveChanges => lastRead.ObserveChanges;

            public IDisposable Subscribe(IObserver<Option<bool>> observer) => lastRead.Subscribe(observer);

            public void Dispose() => lastRead.Dispose();
        }
    }
}
