using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time, each in a new world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class HostTest
{
	/// The web host stand-in, on a free port of this machine; the scripts' fixed URLs reach it through http_proxy.
	protected static readonly WebHost Web = StartWeb();
	protected static string Proxy;

	static WebHost StartWeb()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Proxy = "http://127.0.0.1:" + port;
		return WebHost.Start(port);
	}

	protected HostTest()
	{
		Host.Reset();
		Environment.SetEnvironmentVariable("http_proxy", Proxy);
	}

	/// A new object in the scene with the script on it.
	protected static T Make<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}
}
