using Elvera.Logging;
using NetOffice.WordApi;
using System;
using Microsoft.Win32;

namespace Elvera.AddIn.Model
{
    /// <summary>
    /// Word options are handed out only after the Office user name has been filled in.
    /// </summary>
    public static class WordApplicationEx
    {
        private static readonly ILoggerEx Log = Elvera.Logging.Logging.GetLogger(typeof(WordApplicationEx));
        private static bool _userNameChecked;
        private const string RegistryKeyValue = @"Software\Microsoft\Office\Common\UserInfo"; // – Office has a long known problem that sometimes the UserName property has no value set. If the value of UserName is set (FullName under Options), the function checking spelling and grammar uses it as Context property in its result. UserInfo value will be present even if UserName (FullName in Word’s Options) is not set, so it should be probably the right place to check and/or modify.

        /// <summary>
        /// This method checks if user name is set up in the application.
        /// It is a very common problem that Word add-ins can't retrieve user name and initials from app.
        /// </summary>
        public static Options GetOptionsSafe(this NetOffice.WordApi.Application application)
        {
            if (application == null)
            {
                return null;
            }

            // The registry value is filled before Options is returned.
            FillUserNameIfEmpty();

            return application.Options;
        }

        private static bool FillUserNameIfEmpty()
        {
            // Runs once per process. The flag is set before the registry is touched, so a failure
            // is not retried.
            if (_userNameChecked)
            {
                return true;
            }

            RegistryKey registryKey = null;
            try
            {
                _userNameChecked = true;
                // Opened writable so missing values can be written back. If the key is missing,
                // nothing changes.
                registryKey = Registry.CurrentUser.OpenSubKey(RegistryKeyValue, true);
                if (registryKey != null)
                {
                    var userName = registryKey.GetValue("UserName");
                    if (userName == null || string.IsNullOrWhiteSpace(userName.ToString()))
                    {
                        string envUserName = null;

                        try
                        {
                            envUserName = Environment.UserName;
                        }
                        catch (Exception e)
                        {
                            Log.ErrorException("", e);
                        }

                        // Falls back to "User" when no name is available or the name contains the
                        // excluded text.
                        if (string.IsNullOrEmpty(envUserName) || envUserName.ToLower().Contains("---omitted---"))
                        {
                            envUserName = "User";
                        }

                        if (envUserName.Contains(@"\"))
                        {
                            // For a name with a backslash, keeps the part after the first one;
                            // anything after a second backslash is dropped.
                            envUserName = envUserName.Split('\\')[1];
                        }
                        registryKey.SetValue("UserName", envUserName);
                        // Initials are the first character plus a dot, for example "User" gives
                        // "U.". The name is never empty at this point.
                        registryKey.SetValue("UserInitials", envUserName.Substring(0, 1) + ".");
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Log.ErrorException("", e);
            }
            finally
            {
                registryKey?.Close();
                registryKey?.Dispose();
            }
            // False when the key is missing, a name was already set, or an error occurred.
            return false;
        }
    }
}
