using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// The server stand-in (stubs/GameServer) as a child process on a free port, for the tests that need
/// it; the game's server address points at it until it is disposed.
/// </summary>
sealed class Server : IDisposable
{
	readonly Process process;
	readonly string previous = IntegrationService.ServerAddress;
	readonly System.Collections.Generic.List<string> served = new System.Collections.Generic.List<string>();

	public static int FreePort()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	public Server()
	{
		int port = FreePort();
		var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "GameServer.dll"));
		start.ArgumentList.Add(port.ToString());
		process = Process.Start(start);
		// Its first line says it listens; the later ones (one a request: status and url) are kept.
		var listening = new ManualResetEventSlim();
		process.OutputDataReceived += (sender, line) => {
			listening.Set();
			lock (served) served.Add(line.Data);
		};
		process.BeginOutputReadLine();
		if (!listening.Wait(TimeSpan.FromSeconds(30)))
			throw new TimeoutException("the server stand-in did not start");
		IntegrationService.ServerAddress = "http://127.0.0.1:" + port + "/";
	}

	/// <summary>The requests to the url answered so far (their lines read a moment later).</summary>
	public int Served(string url)
	{
		Thread.Sleep(200);
		lock (served) return served.FindAll(line => line == "200 " + url).Count;
	}

	public void Dispose()
	{
		IntegrationService.ServerAddress = previous;
		process.Kill();
		process.WaitForExit();
		process.Dispose();
	}
}
