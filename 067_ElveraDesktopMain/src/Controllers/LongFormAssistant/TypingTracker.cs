/*
 * Tracks whether the user is currently typing. Each text change sets IsUserTyping to true and
 * restarts a delayed reset that sets it back to false. Start subscribes to text changes, and Stop
 * disposes that subscription, cancels any pending reset and clears the flag.
 */
using Elvera.Common.Logging;
using Elvera.Common.Parallel;
using Elvera.Common.Parallel.Tasks;
using Elvera.Common.Reactive.Wrappers;
using Elvera.Domain.TextChecking.Editor;
using LanguageExt;
using System;

using static LanguageExt.Prelude;

namespace Elvera.Desktop.Main.Controllers.LongFormAssistant
{
    internal class TypingTracker
    {
        /// <summary>
        /// For example, with changes at 0 ms and 150 ms, the first reset is cancelled and the flag
        /// stays true until about 350 ms.
        /// </summary>
        private const int _resetDelayMilliseconds = 200;

        private readonly IObservable<VersionableText> _currentTextChange;
        private readonly DelayedExecution _delayedExecution;

        private Option<IDisposable> _textChangeSub = None;
        
        public TypingTracker(IObservable<VersionableText> currentTextChange, ITaskRunner taskRunner)
        {
            _currentTextChange = currentTextChange;
            _delayedExecution = new DelayedExecution(taskRunner);
        }

        public bool IsUserTyping { get; private set; }


        public void Start()
        {
            _textChangeSub = Some(_currentTextChange.SubscribeX(_ => OnTextChanged()));
        }

        public void Stop()
        {
            _textChangeSub.Iter(sub => sub.Dispose());

            // Cancelling here keeps a pending reset from running after Stop.
            _delayedExecution.CancelScheduled();

            // "Ended" is logged only if typing was in progress, so a Stop while idle does not log
            // it.
            if (IsUserTyping)
            {
                _logger.Debug("[AutomationThread] UserIsTypingEnded");

            }

            IsUserTyping = false;
        }
        
        private void OnTextChanged()
        {
            _logger.Debug("[AutomationThread] UserIsTypingStarted");

            // Cancelling the previous reset makes only the latest change's timer clear the flag.
            _delayedExecution.CancelScheduled();

            IsUserTyping = true;

            // The scheduled reset is not awaited, so OnTextChanged returns at once and the flag is
            // cleared later from the scheduled task.
            _delayedExecution.ScheduleExecution(() =>
            {
                IsUserTyping = false;

                _logger.Debug("[AutomationThread] UserIsTypingEnded");

            }, _resetDelayMilliseconds).DontAwait("task execution");
        }

        private static readonly ILogger _logger = LoggingManager.GetLogger<TypingTracker>();
    }
}
