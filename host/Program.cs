// The app's head on this machine (as MainActivity is on Android): it registers the phone-side
// services of the app, starts the app on the phone's stand-in and runs the screen on the terminal.
using System;
using CylaNo.Interfaces;
using CylaNo.Services;
using Phone;
using Xamarin.Forms;

namespace CylaNo.Host
{
    public static class Program
    {
        /// <summary>Starts the app as the phone does, with the data folder of CYLANO_HOME; returns the first screen.</summary>
        public static string Start()
        {
            DependencyService.Register<IExportFilesToLocation, ExportFilesToLocation>();
            DependencyService.Register<IFileManager, FileManager>();
            DependencyService.Register<IQrScanningService, QrScanningService>();
            return Screen.Start(() => new App());
        }

        public static void Main()
        {
            Console.WriteLine(Start());
            Console.WriteLine("(" + Screen.Usage + ")");
            while (true)
            {
                Console.Write("> ");
                var line = Console.ReadLine();
                if (line == null || line.Trim().Equals("quit", StringComparison.OrdinalIgnoreCase)) return;
                Console.WriteLine(Screen.Input(line));
            }
        }
    }
}
