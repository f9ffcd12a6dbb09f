// The Unity stand-in: the local user when no social platform answers: authentication fails.
using System;

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser : ILocalUser
    {
        public bool authenticated
        {
            get { return false; }
        }

        public void Authenticate(Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}
