// Stand-in for the SDK's older name of the MoPub ad script: C2SMopubScript is DRATADEXMopubScript, under the name its callers still use.
public class C2SMopubScript : DRATADEXMopubScript
{
}
