// Stand-in for the Hub sign-in SDK (namespace DRATADEXHub2Plugin): the entry point that holds the plugin.
namespace DRATADEXHub2Plugin
{
    public static class DRATADEXHub
    {
        public static readonly CHub2Plugin plugin = new CHub2Plugin();
    }
}
