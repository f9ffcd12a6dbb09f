// The stand-in for the game's servers (web daemon and zone socket on 127.0.0.1).
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
