/// <summary>
/// A point of a Bezier path.
/// </summary>
public class PathPoint
{
    public float x;
    public float y;
    public float z;
}
