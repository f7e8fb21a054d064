/*
 * Describes funnel tracking actions sent with the GAPI API type and GapiAppDetails as their
 * details payload. The abstract base fixes the IFunnelAction shape, and each subclass supplies a
 * constant name and the presenting action type. A new action follows the same pattern by
 * overriding all four members.
 */
using Elvera.Api;
using System;

namespace Elvera.AddIn.Interfaces
{
    public abstract class FunnelActionGapiAppDetails : IFunnelAction
    {
        public abstract ApiType ApiType { get; }
        public abstract string Name { get; }
        public abstract ActionType Type { get; }
        public abstract Type DetailsType { get; }
    }

    public class AddInStartedFunnelAction : FunnelActionGapiAppDetails
    {
        public override ApiType ApiType => ApiType.GAPI;
        public override string Name => "AddInStarted";
        public override ActionType Type => ActionType.presenting;
        public override Type DetailsType => typeof(GapiAppDetails);
    }

    public class AddInStoppedFunnelAction : FunnelActionGapiAppDetails
    {
        public override ApiType ApiType => ApiType.GAPI;
        public override string Name => "AddInStopped";
        public override ActionType Type => ActionType.presenting;
        public override Type DetailsType => typeof(GapiAppDetails);
    }
}
