// Stand-in for the Blend SDK's System.Windows.Interactivity.Behavior<T> (not served), which 053's
// AnimatedTextChangeBehavior derives from: behaviour attached to one element. Attach sets
// AssociatedObject and calls OnAttached.
namespace System.Windows.Interactivity
{
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = (T)dependencyObject;
            OnAttached();
        }

        protected virtual void OnAttached()
        {
        }
    }
}
