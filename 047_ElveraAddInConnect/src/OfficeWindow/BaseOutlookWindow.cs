using System;
using System.Reactive.Concurrency;
using Elvera.AddIn.Interfaces;
using Elvera.Logging;
using JetBrains.Annotations;
using LanguageExt;
using NetOffice.OutlookApi;
using static LanguageExt.Prelude;

namespace Elvera.AddIn.Connect.OfficeWindow
{
    public abstract class BaseOutlookWindow : BaseWindow
    {
        [NotNull] private readonly ILoggerEx log = Logging.Logging.GetLogger<BaseOutlookWindow>();

        protected BaseOutlookWindow([NotNull] IScheduler scheduler) : base(scheduler)
        {
        }
        
        [CanBeNull] protected MailItem mailItem;

        /// <summary>
        /// Returns the plain-text reply search when no mail item is set or when reading the body format throws. Otherwise
        /// it returns the mapped format, which may be None.
        /// </summary>
        public Option<CensoredTextSearchType> GetCensoredTextSearchType()
        {
            var defaultValue = Some(CensoredTextSearchType.OutlookEmailReplyPlainText);
            try
            {
                return mailItem?.BodyFormat.ToCensoredTextSearchType() ?? defaultValue;
            }
            catch (Exception ex)
            {
                log.ErrorException($"Failed to get the email's body format. Return default value '{defaultValue}'", ex);
                return defaultValue;
            }
        }
    }
}
