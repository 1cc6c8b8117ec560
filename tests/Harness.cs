// Test harness: the server stand-in as a process on a free port, a fresh data folder per test, the host set up.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ServerFixture : IDisposable
{
	public readonly string Address;
	readonly Process server;

	// The repository file at `path`, found from the test folder upwards.
	public static string RepoFile(string path) { return Kit.RepoFile(path) ?? throw new FileNotFoundException(path); }

	public ServerFixture() : this(RepoFile(Path.Combine("stubs", "GameServer", "songs"))) { }

	// The server on another songs folder.
	protected ServerFixture(string songs)
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		string dll = Path.Combine(AppContext.BaseDirectory, "GameServer.dll");
		ProcessStartInfo psi = new ProcessStartInfo("dotnet") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
		psi.ArgumentList.Add(dll);
		psi.ArgumentList.Add(port.ToString());
		psi.ArgumentList.Add(songs);
		server = Process.Start(psi);
		server.OutputDataReceived += (s, e) => { };
		server.ErrorDataReceived += (s, e) => { };
		server.BeginOutputReadLine();
		server.BeginErrorReadLine();
		Address = "http://127.0.0.1:" + port;
		for (DateTime end = DateTime.Now.AddSeconds(30); ; Thread.Sleep(100))
		{
			try { using (TcpClient c = new TcpClient("127.0.0.1", port)) break; }
			catch (SocketException) { if (server.HasExited || DateTime.Now > end) throw new Exception("the server stand-in did not start"); }
		}
	}

	public void Dispose()
	{
		if (!server.HasExited)
			server.Kill();
		server.Dispose();
	}
}

// Base of scene tests: a fresh data folder (a "data" folder inside a fresh temp folder, since some game paths end up
// beside the data folder), the server's address, the host's environment; PlayerPrefs start empty.
public abstract class SceneTest : IClassFixture<ServerFixture>, IDisposable
{
	protected readonly string Root;

	protected SceneTest(ServerFixture server)
	{
		Root = Path.Combine(Path.GetTempPath(), "host-test-" + Guid.NewGuid().ToString("N"));
		Driver.DataPath = Path.Combine(Root, "data");
		Directory.CreateDirectory(Driver.DataPath);
		Driver.ServerAddress = server.Address;
		HostApp.Setup();
		Driver.Reset();
	}

	protected static string L(int id) { return ResourceBootstrap.LookupString(id); }

	// The data folder now (a test may switch to another device's).
	protected static string Data { get { return Application.persistentDataPath; } }

	// The file the game saves under `key`, as menuMus's download names it.
	protected static string SavedFile(string key) { return Data + L(15280) + FileNameResolver.Md5Sum(key) + L(15291); }

	protected static void Run(params string[] lines) { HostApp.RunScript(lines); }

	protected static GameObject Find(string name) { return GameObject.Find(name); }

	public void Dispose()
	{
		Driver.Reset();
		try { Directory.Delete(Root, true); } catch (IOException) { }
	}
}
