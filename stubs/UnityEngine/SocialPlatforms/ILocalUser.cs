// The Unity stand-in: UnityEngine.SocialPlatforms.ILocalUser, the player on the social platform.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }
}
