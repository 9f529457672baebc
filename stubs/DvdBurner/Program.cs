// Stand-in for the DVD burner program that 017 starts when burning was chosen. 017 finds it the way it finds
// the real one: by the value FreeDVDVideoBurner under HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths,
// which `mono DvdBurner.exe --register` writes (the real burner's installer would). Started with the DVD folder in
// its arguments, it records them as a line in a log file ($MEDIASUITE_BURNER_LOG, else
// ~/.local/share/MediaSuite/burn-requests.log) and on the console; it burns nothing.
using System;
using System.IO;
using Microsoft.Win32;

namespace DvdBurner
{
    public static class Program
    {
        public const string AppPathsKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths";
        public const string ValueName = "FreeDVDVideoBurner";

        public static string LogFile
        {
            get
            {
                string file = Environment.GetEnvironmentVariable("MEDIASUITE_BURNER_LOG");
                return string.IsNullOrEmpty(file)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MediaSuite", "burn-requests.log")
                    : file;
            }
        }

        public static int Main(string[] args)
        {
            if (args.Length == 1 && args[0] == "--register")
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(AppPathsKey))
                    key.SetValue(ValueName, typeof(Program).Assembly.Location);
                Console.WriteLine("Burner stand-in registered: " + typeof(Program).Assembly.Location);
                return 0;
            }
            string line = string.Format("{0:u} burn requested: {1}", DateTime.UtcNow, string.Join(" ", args));
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(LogFile)));
            File.AppendAllText(LogFile, line + Environment.NewLine);
            Console.WriteLine("Burner stand-in: " + line);
            return 0;
        }
    }
}
