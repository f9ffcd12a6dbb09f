namespace ION.Rule
{
    /// <summary>
    /// The eight neighbours of a cell, in the order the cell inventory links them: left, then
    /// round clockwise. The value is the object key of the link identity, so it starts at 1.
    /// </summary>
    public enum SIDE_TYPE : uint
    {
        LEFT = 1,
        LEFT_UP,
        UP,
        RIGHT_UP,
        RIGHT,
        RIGHT_DOWN,
        DOWN,
        LEFT_DOWN,
    }
}
