// Stand-in for the Tapjoy offerwall SDK's plugin base: the common root of the SDK's plugin interfaces (C2STapjoyPluginInterface).
public abstract class C2SCommonPluginInterface
{
}
