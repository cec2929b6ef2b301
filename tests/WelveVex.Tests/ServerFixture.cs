using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

// The tests share the add-in's static state (the log, the bar, the accounts) and one display.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WelveVex.Tests
{
	/// <summary>
	/// Starts the server stand-in twice on this machine: the newer server (default version) and
	/// an older one (3.1.2000), each with the users of the tests' users.txt.
	/// </summary>
	public class ServerFixture : IDisposable
	{
		public const string NewUrl = "http://127.0.0.1:5191/";
		public const string OldUrl = "http://127.0.0.1:5192/";

		private readonly Process _newServer;
		private readonly Process _oldServer;

		public ServerFixture()
		{
			_newServer = Start("5191", null);
			_oldServer = Start("5192", "3.1.2000");
			WaitFor(NewUrl);
			WaitFor(OldUrl);
		}

		public static string Root
		{
			get { return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..")); }
		}

		private static Process Start(string port, string version)
		{
			string dll = Path.Combine(Root, "stubs", "ZallaLioServer", "bin", "Debug", "net10.0", "ZallaLioServer.dll");
			ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + dll + "\" --Users \"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "users.txt") + "\" --Port " + port + (version == null ? "" : " --Version " + version));
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			Process process = Process.Start(info);
			process.OutputDataReceived += delegate { };
			process.BeginOutputReadLine();
			return process;
		}

		private static void WaitFor(string url)
		{
			for (int i = 0; ; i++)
			{
				try
				{
					new ServiceWrapper(new Uri(url)).Service.VersionNumber();
					return;
				}
				catch (Exception)
				{
					if (i > 100)
					{
						throw;
					}
					Thread.Sleep(300);
				}
			}
		}

		public void Dispose()
		{
			_newServer.Kill();
			_oldServer.Kill();
		}
	}

	[CollectionDefinition("Server")]
	public class ServerCollection : ICollectionFixture<ServerFixture>
	{
	}
}
