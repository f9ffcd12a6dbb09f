/// <summary>
/// What the sell confirmation hands back to its callback: the item and how many to sell.
/// </summary>
public class SellItemCallbackData
{
    public ION.Simulation.CClientItem rItem = null;
    public int nNumber = 0;
}
