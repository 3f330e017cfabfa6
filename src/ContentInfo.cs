/// <summary>
/// Version of the game's content; SplashScreen stores its last part.
/// </summary>
public static class ContentInfo
{
    public static string Version = "1.4.12";
}
