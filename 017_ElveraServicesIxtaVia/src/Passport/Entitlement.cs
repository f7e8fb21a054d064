namespace Elvera.Services.ElveraBusiness.Abstractions.Passport
{
    /// <summary>
    /// None is the first member, so it is the default value (zero) of any unset Entitlement field.
    /// Reordering members changes every stored or cast numeric value; append new tiers at the end.
    /// </summary>
    public enum Entitlement
    {
        /// <summary>
        /// No information available.
        /// </summary>
        None,

        /// <summary>
        /// Active Business subscription.
        /// </summary>
        Business,

        /// <summary>
        /// Active EDU subscription.
        /// </summary>
        Edu,

        /// <summary>
        /// Active Enterprise subscription.
        /// </summary>
        Enterprise,

        /// <summary>
        /// Active Free subscription.
        /// </summary>
        Free,

        /// <summary>
        /// Active Premium subscription.
        /// </summary>
        Premium,

        /// <summary>
        /// Active Pro subscription.
        /// </summary>
        Pro,

        /// <summary>
        /// Active Plus subscription.
        /// </summary>
        Plus
    }
}
