/*
 * Group view models that wrap a source object. Each subclass hides the base Source with a get-only
 * property of its own narrower source type, and the base constructor stores the same object in the
 * base property.
 */
using Elvera.Domain.TextChecking.Editor;

namespace Elvera.Desktop.Main.UserInterface.Fluid.ViewModels
{
    public class TouchTypistGroupViewModel : HighlightGroupBaseViewModel
    {
        public TouchTypistGroupViewModel(TouchTypistSource source)
        {
            Source = source;
        }

        public TouchTypistSource Source { get; set; }
    }

    public class TouchTypistRevertGroupViewModel : TouchTypistGroupViewModel
    {
        private bool _isInPostSuccessState;

        public TouchTypistRevertGroupViewModel(TouchTypistReversionSource source) : base(source)
        {
            Source = source;
        }

        public bool IsInPostSuccessState
        {
            get { return _isInPostSuccessState; }
            set { SetProperty(ref _isInPostSuccessState, value); }
        }

        /// <summary>
        /// Code holding a TouchTypistGroupViewModel reference reads the base Source instead. That
        /// value matches this one until the base's public setter assigns something else.
        /// </summary>
        public new TouchTypistReversionSource Source { get; }
    }

    public class TouchTypistPreviewGroupViewModel : TouchTypistGroupViewModel
    {
        public TouchTypistPreviewGroupViewModel(TouchTypistPreviewSource source) : base(source)
        {
            Source = source;
        }

        public new TouchTypistPreviewSource Source { get; }
    }
}
