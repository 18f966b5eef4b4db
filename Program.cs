// The host's part: hands the start class to the Unity stand-in's player and runs it.
public static class Program
{
    public static int Main(string[] args)
    {
        return UnityEngine.Player.Run(args, typeof(global::Main));
    }
}
