// Stand-in for the SDK's older name of the offerwall script: C2SOfferWallScript is DRATADEXOfferWallScript, under the name its callers still use.
public class C2SOfferWallScript : DRATADEXOfferWallScript
{
}
