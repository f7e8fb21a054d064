/*
 * Tracking events for sign-in form attempts, a support-window click, claimed-user invitation shown
 * and clicked, and a ping.
 */
namespace Elvera.AddIn.Interfaces {
    public interface ITrackingClient {
        void TrackSignInFormAttempt(UnifiedSigninTypes unifiedSigninType);
        void TrackSupportWindowDisplaySettingsOpenButtonClicked();
        void TrackClaimedUserInvitationShown();
        void TrackClaimedUserInvitationClicked();
        void TrackPing(string userId, bool isAutoOpen);
    }
}
