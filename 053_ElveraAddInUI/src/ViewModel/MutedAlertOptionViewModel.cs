/*
 * Represents one muted alert category with commands to mute or unmute it; each command first
 * records the click under the category Name and then sets IsMuted.
 */
using System;
using System.Threading.Tasks;
using Elvera.AddIn.Interfaces;
using ReactiveUI;

namespace Elvera.AddIn.UI.ViewModel
{
    public class MutedAlertOptionViewModel : ReactiveObject, IMutedAlertOptionViewModel
    {
        private readonly IDocumentSpecificTrackingClient tracking;

        /// <summary>
        /// Categories start out muted.
        /// </summary>
        private bool isMuted = true;

        public MutedAlertOptionViewModel(IDocumentSpecificTrackingClient trackingClient)
        {
            this.tracking = trackingClient;

            this.MuteAlert = ReactiveCommand.CreateFromTask(async () =>
            {
                // The tracking client may be null; the null-conditional call then skips tracking,
                // but IsMuted still changes.
                this.tracking?.TrackDisabledSuggestionsWindowTurnOffButtonClick(this.Name);
                this.IsMuted = true;

                await Task.Yield();
            });

            this.UnMuteAlert = ReactiveCommand.CreateFromTask(async () =>
            {
                this.tracking?.TrackDisabledSuggestionsWindowTurnOnButtonClick(this.Name);
                this.IsMuted = false;

                await Task.Yield();
            });
        }

        public ReactiveCommand MuteAlert { get; }

        public ReactiveCommand UnMuteAlert { get; }

        public string Name { get; set; }

        public string Description { get; set; }

        public int AlertCount { get; set; }

        public bool IsMuted
        {
            get => this.isMuted;
            set => this.RaiseAndSetIfChanged(ref this.isMuted, value);
        }
    }
}
