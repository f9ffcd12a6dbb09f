// Stand-in for the push SDK's older name of its callback: C2SPushCallback is DRATADEXPushCallback, under the name its callers still use.
public interface C2SPushCallback : DRATADEXPushCallback
{
}
