// Stand-in for the SDK's older name of the push plugin: C2SPushPlugin is DRATADEXPushPlugin, under the name its callers still use.
public class C2SPushPlugin : DRATADEXPushPlugin
{
}
