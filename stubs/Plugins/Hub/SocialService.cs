// Stand-in for the Hub sign-in SDK (namespace DRATADEXHub2Plugin): names of the social services it signs in through.
namespace DRATADEXHub2Plugin
{
    /// <summary>
    /// The names as the hub writes them in a sign-in answer's auth_by field.
    /// </summary>
    public static class SocialService
    {
        public const string Facebook = "facebook";
        public const string GooglePlus = "googleplus";
    }
}
