/*
 * Drives the assistant while a revision transition is in progress. On entry it starts the
 * transition when arguments were given, and otherwise moves straight to CardState. Alert, card and
 * emotion events that arrive meanwhile are passed to the context, and only the latest
 * TransitionArgs returned is kept. When the transition ends, the saved arguments start a new
 * TransitionState, or CardState follows if nothing was saved.
 */
using Elvera.Desktop.Main.Alerts;
using Elvera.Domain.Models.Suggestions;
using Elvera.UI.Classic.RevisionPopup.Controls;
using Elvera.UI.Classic.ToneDetector.Models;
using System.Collections.Generic;

namespace Elvera.Desktop.Main.Controllers.Assistant.States
{
    internal class TransitionState : State
    {
        private readonly AssistantContext _context;
        private readonly TransitionArgs _inputTransitionArgs;
        /// <summary>
        /// Overwritten by each event handler, so only the most recent result survives; null means
        /// no transition is pending.
        /// </summary>
        private TransitionArgs _savedTransitionArgs;

        public TransitionState(AssistantContext context, TransitionArgs args)
        {
            _context = context;
            _inputTransitionArgs = args;
        }

        public override State OnStateEnter()
        {
            if (_inputTransitionArgs != null)
            {
                _context.RevisionViewModel?.SetTransitionStarted(_inputTransitionArgs);
                // Returns no new state, so leaving this state depends on OnTransitionOver.
                return null;
            }
            else
            {
                return new CardState(_context);
            }
        }

        public override State OnTransitionOver()
        {
            if (_savedTransitionArgs != null)
            {
                // Chains the pending transition: for example, alerts updated mid-transition are
                // shown once the current transition finishes.
                return new TransitionState(_context, _savedTransitionArgs);
            }
            else
            {
                return new CardState(_context);
            }
        }

        public override State OnUpdateAlerts(IRenderableAlertCollection alerts, IEnumerable<HiddenAlert> hiddenAlerts)
        {
            _savedTransitionArgs = _context.UpdateAlerts(alerts, hiddenAlerts);
            return null;
        }

        public override State OnSelectCard(RenderableAlert alert)
        {
            _savedTransitionArgs = _context.SelectCard(alert);
            return null;
        }

        public override State OnEmotionLost()
        {
            _savedTransitionArgs = _context.OnEmotionLost();
            return null;
        }

        public override State OnEmotionDetected(EmotionList emotion)
        {
            _savedTransitionArgs = _context.OnEmotionDetected(emotion);
            return null;
        }

        public override State OnNotify(string controlId, string actionType)
        {
            // The result is not stored here, so notifications never change the pending transition.
            _context.OnNotify(controlId, actionType);
            return null;
        }
    }
}
