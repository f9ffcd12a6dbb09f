// Stand-in for the Hub sign-in SDK (namespace DRATADEXHub2Plugin): the request paths of a social request.
namespace DRATADEXHub2Plugin
{
    public static class SocialRequestType
    {
        public const string AppInvitation = "social/appinvitation";
    }
}
