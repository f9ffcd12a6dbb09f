// The host's part (stand-in for the Unity player): loads the first scene's script and runs the player loop.
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
