// Stand-in for the SDK's older name of the Mercury notice/event script: C2SMercuryScript is DRATADEXMercuryScript, under the name its callers still use.
public class C2SMercuryScript : DRATADEXMercuryScript
{
}
