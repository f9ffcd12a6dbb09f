using UnityEngine;

/// <summary>
/// A button message that carries a number (ID) for the receiver to read back from the sender.
/// </summary>
public class UIButtonDataMessage : UIButtonMessage
{
    public int ID = 0;
}
