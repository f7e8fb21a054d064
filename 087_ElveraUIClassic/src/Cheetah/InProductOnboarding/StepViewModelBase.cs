/*
 * Base for one onboarding step popup. It stores the step, the element the popup points at and a
 * placement, and derives popup offsets from the target's current size. It exposes load, close and
 * complete commands, and each raises a matching event carrying the step, so listeners learn which
 * step changed. Loading also opens the popup.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using Elvera.Common.Batteries.Events;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.Cheetah.InProductOnboarding
{
    /// Base class for in-product onboarding
    public class StepViewModelBase : ViewModelBase
    {
        private bool _isOpen;
        private ICommand _loadCommand;
        private ICommand _closeCommand;
        private ICommand _completeCommand;

        protected StepViewModelBase(InProductOnboardingStep step, FrameworkElement targetElement, PlacementMode placement)
        {
            this.TargetElement = targetElement;
            this.Placement = placement;
            this.Step = step;
        }
        public bool IsOpen
        {
            get => _isOpen;
            set => SetProperty(ref this._isOpen, value);
        }

        public FrameworkElement TargetElement { get; }

        public PlacementMode Placement { get; }

        public InProductOnboardingStep Step { get; }

        public virtual double PopupWidth => 220;

        public virtual double PopupHeight => 100;

        /// <summary>
        /// Recomputed on each read from the target's ActualWidth. For example, Right with width 220
        /// and a target 80 wide gives (220+80)/2+10 = 160, and Top with a target 80 wide gives
        /// -(110-80) = -30. Other placements give 0 without touching the target.
        /// </summary>
        public virtual double HorizontalOffset
            => Placement switch
            {
                PlacementMode.Left => -(this.PopupWidth + this.TargetElement.ActualWidth) / 2 - 10,
                PlacementMode.Right => (this.PopupWidth + this.TargetElement.ActualWidth) / 2 + 10,
                PlacementMode.Top => -(this.PopupWidth / 2 - this.TargetElement.ActualWidth),
                _ => 0
            };

        /// <summary>
        /// Only Top shifts vertically; with height 100 and a target 40 high this is -(140)/2-10 =
        /// -80.
        /// </summary>
        public virtual double VerticalOffset
            => (Placement == PlacementMode.Top) ? -(this.PopupHeight + this.TargetElement.ActualHeight) / 2 - 10 : 0;



        public virtual ICommand LoadStepCommand
            => GetCommand(ref this._loadCommand, this.StepLoadExecute);

        public virtual ICommand CloseStepCommand
            => GetCommand(ref this._closeCommand, this.StepCloseExecute);

        public virtual ICommand CompleteStepCommand
            => GetCommand(ref this._completeCommand, this.StepCompleteExecute);

        protected void StepLoadExecute()
        {
            this.IsOpen = true;
            this.StepShown?.Invoke(this.Step);
        }

        public Event<InProductOnboardingStep> StepShown;

        /// <summary>
        /// Only raises StepClosed; IsOpen is left as it is.
        /// </summary>
        private void StepCloseExecute()
        {
            this.StepClosed?.Invoke(this.Step);
        }

        public Event<InProductOnboardingStep> StepClosed;

        private void StepCompleteExecute()
        {
            this.StepCompleted?.Invoke(this.Step);
        }

        public Event<InProductOnboardingStep> StepCompleted;
    }
}
