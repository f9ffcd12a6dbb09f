/// <summary>
/// The forge window: view 0 is the forge itself (View_Forge_Main), from which the player opens
/// the list of items to forge and the list of materials; both go back to view 0.
/// </summary>
public class View_Forge : View_MultiViewBase
{
    public enum OpenType
    {
        Main = 0,
        ItemList,
        Materials,
    }
}
