using System;
using Elvera.Common.Batteries.Events;
using LanguageExt;

namespace Elvera.Desktop.Core.Onboarding
{
    /// <summary>
    /// The messages the onboarding page sends to the app.
    /// </summary>
    public interface IPageMessages
    {
        /// <summary>
        /// The page is loaded; it names the version of the protocol it speaks.
        /// </summary>
        event Event<Version> Ready;

        event Event SignIn;

        event Event SignUp;

        /// <summary>
        /// The user finished the onboarding, naming what comes next if the page chose it.
        /// </summary>
        event Event<Option<NextFlowType>> Finish;
    }
}
