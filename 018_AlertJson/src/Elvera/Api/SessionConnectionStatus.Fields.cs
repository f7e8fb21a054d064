/*
 * Adds the spellchecking session field to the serializable partial class SessionConnectionStatus.
 */
using System;
using Elvera.Api.Interfaces;

namespace Elvera.Api
{
    [Serializable()]
    public partial class SessionConnectionStatus : ISessionConnectionStatus
    {
        internal ISpellcheckingSession spellcheckingSession;
    }
}
