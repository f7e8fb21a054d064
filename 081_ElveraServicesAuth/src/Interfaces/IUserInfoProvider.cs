using Elvera.Services.Auth.Data;

namespace Elvera.Services.Auth.Interfaces
{
    /// <summary>
    /// Gives the current user.
    /// </summary>
    public interface IUserInfoProvider
    {
        UserInfo UserInfo { get; }
    }
}
