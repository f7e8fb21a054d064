/*
 * Names three environments, each with a fixed integer value.
 */
namespace Elvera.ExperimentationSDK.Enums
{
    public enum ExperimentEnvironment
    {
        /// <summary>
        /// Prod is zero, so an unset value of this enum reads as Prod.
        /// </summary>
        Prod    = 0,
        PreProd = 1,
        QA      = 2

    }
}
