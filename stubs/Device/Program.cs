// Stand-in for the phone: a console that starts the app as a tap on its icon does and lets a person
// use it by typing commands, one a line, from the keyboard or piped from a file.
using System;
using System.IO;
using Android.App;

namespace VehicleAppraisal.Device
{
	static class Program
	{
		static int Main(string[] args)
		{
			// The app's private storage, kept between runs like a phone's: ANDROID_DATA_DIR, else a
			// folder in the user's local application data.
			var dataFolder = Environment.GetEnvironmentVariable("ANDROID_DATA_DIR");
			if (string.IsNullOrEmpty(dataFolder))
				dataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "VehicleAppraisal.Device");
			DeviceHost.DataFolder = dataFolder;

			var phone = new Phone();
			bool echo = Console.IsInputRedirected;
			Console.WriteLine(Phone.Help);
			Console.Write(phone.Start());
			while (true)
			{
				Console.Write("> ");
				var line = Console.ReadLine();
				if (line == null || line.Trim() == "quit")
					break;
				if (echo)
					Console.WriteLine(line);
				Console.Write(phone.Run(line));
			}
			return 0;
		}
	}
}
