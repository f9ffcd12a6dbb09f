/// <summary>
/// Ten alignment positions: None at 0, then center, the four edges and the four corners.
/// </summary>
public enum Aligne
{
    None = 0,
    Center = 1,
    Bottom = 2,
    Top = 3,
    Left = 4,
    Right = 5,
    BottomLeft = 6,
    TopLeft = 7,
    TopRight = 8,
    BottomRight = 9,
}
