/*
 * Declares user account calls that read user info, set the dialect, and subscribe to or
 * unsubscribe from user info change events.
 */
using System;
using System.Threading.Tasks;
using Elvera;
using Elvera.Gos.Sdk;
using static Elvera.Gos.Sdk.GOSUserAccountTypes;
using Hash = System.UInt32;

namespace Elvera.Gos.Sdk
{
    public interface IGOSUserAccount
    {
        Task<UserInfo> GetInfo(GOSNothing request);
        Task<GOSNothing> SetDialect(SetDialectRequest request);
        Task<GOSNothing> SubscribeToUserInfoChanged(GOSNothing request);
        Task<GOSNothing> UnsubscribeToUserInfoChanged(GOSNothing request);
    }
}
