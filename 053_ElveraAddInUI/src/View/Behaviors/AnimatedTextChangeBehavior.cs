/*
 * Fades a bound TextBlock out and back in whenever its binding updates the text. Updated keeps the
 * previous text visible during the fade-out, and the fade-out's Completed handler swaps in the
 * stored new text and starts the fade-in.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;
using System.Windows.Media.Animation;

namespace Elvera.AddIn.UI.View.Behaviors
{
    public class AnimatedTextChangeBehavior : Behavior<TextBlock>
    {
        private string oldValue;
        private string newValue;
        private DoubleAnimation animationOut;
        private DoubleAnimation animationIn;

        /// <summary>
        /// Read only in OnAttached, so changing it after the behavior is attached has no effect.
        /// </summary>
        public Duration AnimationDuration { get; set; }


        protected override void OnAttached()
        {
            base.OnAttached();
            // The initializer overrides the Stop passed to the constructor, so opacity holds at
            // the animation's end value.
            animationOut = new DoubleAnimation(1, 0, AnimationDuration, FillBehavior.Stop) { FillBehavior = FillBehavior.HoldEnd };
            animationIn = new DoubleAnimation(0, 1, AnimationDuration, FillBehavior.Stop) { FillBehavior = FillBehavior.HoldEnd };
           
            animationOut.Completed += (sOut, eOut) =>
                                      {
                                          AssociatedObject.SetCurrentValue(TextBlock.TextProperty, newValue);
                                          oldValue = newValue; // force for animate when setting the same text


                                          AssociatedObject.BeginAnimation(UIElement.OpacityProperty, animationIn);
                                      };
            // TargetUpdated fires only for bindings that have NotifyOnTargetUpdated set.
            Binding.AddTargetUpdatedHandler(AssociatedObject, Updated);
        }

        private void Updated(object sender, DataTransferEventArgs e)
        {
            var str = AssociatedObject.GetValue(TextBlock.TextProperty) as string;

            AssociatedObject.BeginAnimation(UIElement.OpacityProperty, animationOut);
            newValue = str;
            // On the first update there is no previous text, so the new text itself stays visible
            // while fading out.
            if (oldValue == null)
                oldValue = str;
            AssociatedObject.SetCurrentValue(TextBlock.TextProperty, oldValue);
        }
    }
}
