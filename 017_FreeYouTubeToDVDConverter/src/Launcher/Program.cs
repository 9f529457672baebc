namespace Launcher
{
    internal static class Program
    {
        [System.STAThread]
        private static void Main()
        {
            AppStartup.RunApplication();
        }
    }
}
