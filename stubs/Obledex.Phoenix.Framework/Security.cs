// Stand-in for the Obledex.Phoenix.Framework licence and user checks (controller runtime, not available).
// They stay in force: no licence is valid and no password logs a user in.
using System;
using System.Collections.Generic;

namespace Obledex.Phoenix.Framework
{
    public static class PhoenixApplication
    {
        /// <summary>No licence can be checked here: always false.</summary>
        public static bool IsLicenseValid
        {
            get { return false; }
        }
    }

    public class PhoenixUser
    {
        internal PhoenixUser(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public bool IsLogin { get; private set; }

        /// <summary>The user's state as the object tree shows it (Phoenix.G.Manufacturer.State): logged in.</summary>
        public bool State
        {
            get { return IsLogin; }
        }

        /// <summary>The user store can't be checked here: every password is refused.</summary>
        public bool LogIn(string password)
        {
            IsLogin = false;
            return IsLogin;
        }

        public void LogOut()
        {
            IsLogin = false;
        }
    }

    public class Authentication
    {
        static readonly Authentication instance = new Authentication();
        readonly Dictionary<string, PhoenixUser> users = new Dictionary<string, PhoenixUser>(StringComparer.OrdinalIgnoreCase);

        public static Authentication Instance
        {
            get { return instance; }
        }

        public string ConfigDir { get; private set; }

        public void Initialize(string configDir)
        {
            ConfigDir = configDir;
        }

        public PhoenixUser this[string name]
        {
            get
            {
                lock (users)
                {
                    PhoenixUser u;
                    if (!users.TryGetValue(name, out u))
                        users[name] = u = new PhoenixUser(name);
                    return u;
                }
            }
        }
    }
}
