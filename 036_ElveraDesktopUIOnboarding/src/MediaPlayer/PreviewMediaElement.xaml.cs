/*
 * WPF control that shows a preview image and plays a video from a MediaResource. Setting
 * MediaResource loads both sources, but only when both paths parse as relative URIs. Each change
 * of ReplayTrigger, and the control's load, makes the video visible, seeks it just past the start
 * and plays it. Both property callbacks are static and act on the control instance passed in. They
 * reach the Image and MediaElement parts declared in the control's XAML.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Elvera.Desktop.UI.Onboarding.MediaPlayer
{
    public partial class PreviewMediaElement : UserControl
    {
        /// <summary>
        /// Changes go through OnMediaResourceChanged. A null value, or one whose path is not
        /// relative, leaves the current image and video as they are.
        /// </summary>
        public static readonly DependencyProperty MediaResourceProperty =
            DependencyProperty.Register(
                nameof(MediaResource),
                typeof(MediaResource),
                typeof(PreviewMediaElement),
                new PropertyMetadata(default(MediaResource), OnMediaResourceChanged));

        /// <summary>
        /// The bool value itself is not used. Dependency property callbacks fire only when the
        /// value changes, so a binding that flips it from false to true, or from true to false,
        /// causes a replay each time.
        /// </summary>
        public static readonly DependencyProperty ReplayTriggerProperty =
            DependencyProperty.Register(
                nameof(ReplayTrigger),
                typeof(bool),
                typeof(PreviewMediaElement),
                new PropertyMetadata(false, OnReplayTriggerChanged));

        public PreviewMediaElement()
        {
            InitializeComponent();
        }

        public MediaResource MediaResource
        {
            get => (MediaResource)GetValue(MediaResourceProperty);
            set => SetValue(MediaResourceProperty, value);
        }

        public bool ReplayTrigger
        {
            get => (bool)GetValue(ReplayTriggerProperty);
            set => SetValue(ReplayTriggerProperty, value);
        }

        private static void OnMediaResourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PreviewMediaElement previewMediaElem
                && e.NewValue is MediaResource media
                && Uri.TryCreate(media.PathToPreview, UriKind.Relative, out var pathToPreview)
                && Uri.TryCreate(media.PathToVideo, UriKind.Relative, out var pathToVideo))
            {
                previewMediaElem.Image.Source = new BitmapImage(pathToPreview);
                previewMediaElem.MediaElement.Source = pathToVideo;
            }
        }

        private static void OnReplayTriggerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PreviewMediaElement previewMediaElem && e.NewValue is bool)
            {
                Replay(previewMediaElem.MediaElement);
            }
        }

        /// <summary>
        /// Makes the element visible before playing, so a replay also shows a video that was
        /// hidden.
        /// </summary>
        private static void Replay(MediaElement mediaElement)
        {
            mediaElement.Visibility = Visibility.Visible;
            mediaElement.Position = TimeSpan.FromSeconds(0.1); // For the play state does not freeze on the first frame, which is empty.
            mediaElement.Play();
        }

        /// <summary>
        /// Plays the video as soon as the control is loaded, with no need to change ReplayTrigger.
        /// </summary>
        private void MediaPlayer_OnLoaded(object sender, RoutedEventArgs e)
        {
            Replay(MediaElement);
        }
    }
}
