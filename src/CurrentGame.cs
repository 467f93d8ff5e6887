/// <summary>
/// The running game's version, sent with every request to the game's server.
/// </summary>
public static class CurrentGame
{
    public const string Version = "1.0";
}
