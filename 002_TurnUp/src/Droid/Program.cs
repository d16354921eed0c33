namespace TurnUp.Droid
{
    /// <summary>
    /// The process start on the device: Android creates MainApplication, then starts MainActivity, the launcher.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            AndroidStandIn.AndroidLauncher.Run(typeof(Program).Assembly);
        }
    }
}
