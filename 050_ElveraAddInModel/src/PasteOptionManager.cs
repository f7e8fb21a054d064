/*
 * Turns Word's DisplayPasteOptions off while at least one manager instance holds a request, and
 * puts the saved value back when the last request is released. Each instance holds at most one
 * request, tracked by its own flag under its own lock. The request count and the saved original
 * value are shared through a static counter and userSettings.OriginalDisplayPasteOptions. Every
 * request, release or TickEnsurePasteOptionsState re-applies the state the counter implies, so a
 * tick turns the option off again if it was switched back on meanwhile.
 */
using System;
using System.Threading;
using Elvera.AddIn.Interfaces;
using Elvera.Logging;
using NetOffice.WordApi;

namespace Elvera.AddIn.Model
{
    internal class PasteOptionManager : IPasteOptionManager
    {
        private static readonly ILoggerEx Log = Elvera.Logging.Logging.GetLogger<PasteOptionManager>();

        private readonly object hasRequestedDisablePasteOptionsSync = new object();
        /// <summary>
        /// Static and changed only through Interlocked, so it counts the requests of all instances
        /// together.
        /// </summary>
        private static long requestedDisablePasteOptionsCount;
        private volatile bool hasRequestedDisablePasteOptions;
        /// <summary>
        /// Static lock, so instances cannot interleave reading the Word option, changing it and
        /// saving the original value.
        /// </summary>
        private static readonly object PasteOptionsStateSync = new object();

        public void DisablePasteOptions(Document document, IUserSettings userSettings)
        {
            lock (hasRequestedDisablePasteOptionsSync)
            {
                // Repeated calls do nothing until RestorePasteOptions runs, so one instance never
                // adds more than one to the counter.
                if (hasRequestedDisablePasteOptions) return;
                hasRequestedDisablePasteOptions = true;
                RetainDisabledPasteOptions(document, userSettings);
            }
        }

        public void RestorePasteOptions(Document document, IUserSettings userSettings)
        {
            lock (hasRequestedDisablePasteOptionsSync)
            {
                // Releasing without an earlier request does nothing, so the counter is never
                // decremented for an instance that did not increment it.
                if (!hasRequestedDisablePasteOptions) return;
                hasRequestedDisablePasteOptions = false;
                ReleaseDisabledPasteOptions(document, userSettings);
            }
        }

        private static bool TryDisablePasteOptions(Document document, IUserSettings userSettings)
        {
            if (document == null) return false;

            try
            {
                using (var application = document.Application)
                {
                    if (application == null) return false;

                    try
                    {
                        lock (PasteOptionsStateSync)
                        {
                            var options = application.GetOptionsSafe();
                            var hasNotBeenDisabledYet = options.DisplayPasteOptions;
                            // The option is switched off and its original value (true, since this
                            // branch needs it) is saved only when it is on. If it is already off
                            // nothing is saved.
                            if (hasNotBeenDisabledYet)
                            {
                                options.DisplayPasteOptions = false;
                                userSettings.OriginalDisplayPasteOptions = hasNotBeenDisabledYet;
                                Log.Debug("PasteOptions is DISABLED.");
                            }
                        }

                        // Returns true whenever the options could be reached, whether or not
                        // anything changed.
                        return true;
                    }
                    catch (Exception ex)
                    {
                        Log.ErrorException("Couldn't disable PasteOptions", ex);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.ErrorException("Couldn't disable PasteOptions", ex);
                return false;
            }
        }

        private static bool TryRestorePasteOptions(Document document, IUserSettings userSettings)
        {
            if (document == null) return false;

            try
            {
                using (var application = document.Application)
                {
                    if (application == null) return false;

                    try
                    {
                        lock (PasteOptionsStateSync)
                        {
                            // A saved value means this code turned the option off. With none
                            // saved, the user's setting is left alone.
                            var hasBeenDisabledByElvera = userSettings.OriginalDisplayPasteOptions.HasValue;
                            if (hasBeenDisabledByElvera)
                            {
                                var options = application.GetOptionsSafe();
                                options.DisplayPasteOptions = userSettings.OriginalDisplayPasteOptions.Value;
                                // Clearing the saved value makes a second restore do nothing until
                                // the option is disabled again.
                                userSettings.OriginalDisplayPasteOptions = null;
                                Log.Debug("PasteOptions is restored to user setting.");
                            }
                        }

                        return true;
                    }
                    catch (Exception ex)
                    {
                        Log.ErrorException("Couldn't restore PasteOptions", ex);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.ErrorException("Couldn't restore PasteOptions", ex);
                return false;
            }
        }

        private static void RetainDisabledPasteOptions(Document document, IUserSettings userSettings)
        {
            Interlocked.Increment(ref requestedDisablePasteOptionsCount);
            EnsurePasteOptionsState(document, userSettings);
        }

        private static void ReleaseDisabledPasteOptions(Document document, IUserSettings userSettings)
        {
            Interlocked.Decrement(ref requestedDisablePasteOptionsCount);
            EnsurePasteOptionsState(document, userSettings);
        }

        private static void EnsurePasteOptionsState(Document document, IUserSettings userSettings)
        {
            // The decision uses the counter after the change. For example, two instances holding
            // requests and one releasing leaves 1, so the option stays off; the next release
            // reaches 0 and restores it.
            var mustDisablePasteOption = Interlocked.Read(ref requestedDisablePasteOptionsCount) > 0;
            if (mustDisablePasteOption)
            {
                TryDisablePasteOptions(document, userSettings);
            }
            else
            {
                TryRestorePasteOptions(document, userSettings);
            }
        }

        public void TickEnsurePasteOptionsState(Document document, IUserSettings userSettings) =>
            EnsurePasteOptionsState(document, userSettings);
    }
}
