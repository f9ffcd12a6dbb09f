// Stand-in for the SDK's older name of the hub sign-in script: C2SHub2Script is DRATADEXHub2Script, under the name its callers still use.
public class C2SHub2Script : DRATADEXHub2Script
{
}
