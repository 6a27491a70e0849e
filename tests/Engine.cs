using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The engine's state is shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Engine {
	static ContentServer server;

	// A new scene with no input held.
	public static void Reset() {
		Player.Clear();
		Input.axes.Clear();
		Input.keys.Clear();
		Input.mouseButtonDown = Input.mouseButtonUp = false;
		Input.touches = new Touch[0];
	}

	// A fresh content server on a free loopback port, with the scripts pointed at it.
	public static void Serve() {
		if (server != null) server.Stop();
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		server = new ContentServer(Path.Combine(AppContext.BaseDirectory, "data.json"));
		server.Start(url);
		Environment.SetEnvironmentVariable("WWW_SERVER", url);
	}

	public static void Frames(int count) {
		for (int i = 0; i < count; i++) Player.Frame();
	}

	public static GameObject Make(string name, Vector3 position, params Type[] components) {
		GameObject o = new GameObject(name);
		foreach (Type c in components) o.AddComponent(c);
		o.transform.position = position;
		return o;
	}

	// Main Camera tagged MainCamera with its script, orbiting a Camera Target when the script is a CameraOrbiter.
	public static GameObject MainCamera(Type script) {
		GameObject camera = Make("Main Camera", Vector3.zero, typeof(Camera), script);
		camera.tag = "MainCamera";
		if (script == typeof(CameraOrbiter)) camera.GetComponent<CameraOrbiter>().target = Make("Camera Target", Vector3.zero);
		return camera;
	}

	public static GameObject Find(string name) {
		return Player.objects.First(o => o.name == name);
	}

	public static void Near(float expected, float actual, float within = 0.01f) {
		Assert.InRange(actual, expected - within, expected + within);
	}

	public static void Near(Vector3 expected, Vector3 actual, float within = 0.01f) {
		Near(expected.x, actual.x, within);
		Near(expected.y, actual.y, within);
		Near(expected.z, actual.z, within);
	}

	// What Debug.Log prints while the action runs.
	public static string Logged(Action action) {
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); } finally { Console.SetOut(console); }
		return log.ToString();
	}
}
