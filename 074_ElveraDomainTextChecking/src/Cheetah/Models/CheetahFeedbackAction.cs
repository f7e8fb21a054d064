/*
 * Names feedback action kinds as consecutive integers starting at one.
 */
namespace Elvera.Domain.TextChecking.Cheetah.Models
{
    public enum CheetahFeedbackAction
    {
        /// <summary>
        /// Zero stays unnamed, so a default-initialized value matches no member.
        /// </summary>
        Click = 1,
        Copy,
        Dismiss,
        Insert,
        Look,
        ReportDislike,
        ReportOffensive
    }
}
