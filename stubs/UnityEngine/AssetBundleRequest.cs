// The Unity stand-in: UnityEngine.AssetBundleRequest, done at once.
namespace UnityEngine
{
    public sealed class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;

        public Object asset
        {
            get { return m_Asset; }
        }
    }
}
