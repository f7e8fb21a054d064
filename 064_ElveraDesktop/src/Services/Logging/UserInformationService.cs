using Elvera.Services.Auth.Interfaces;
using NLog;

namespace Elvera.Desktop.Services.Logging
{
    public class UserInformationService : IUserInformationService
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private readonly IAuthManager _authManager;

        public UserInformationService(IAuthManager authManager)
        {
            _authManager = authManager;
        }

        public void Log()
        {
            var user = _authManager.UserInfo;
            _logger.Info("User: id {0}, status {1}, anonymous {2}, premium {3}",
                user.Id, _authManager.AuthStatus, user.IsAnonymous, user.IsPremium);
        }
    }
}
