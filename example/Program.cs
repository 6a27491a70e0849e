// The engine's part for a try-out: builds the scenes in code as the engine would load them, runs frames,
// takes typed input from standard input and prints the scene.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Registers three scene builders, loads one, then turns each line of standard input into input
/// state, frames or a printout; one-frame inputs such as a mouse press are read by the next frames
/// command and then cleared.
/// </summary>
public static class Example {
	/// <summary>
	/// An empty separator list makes Split break on any run of whitespace.
	/// </summary>
	static readonly string[] none = new string[0];

	public static void Main(string[] args) {
		// Scripts and dumps format numbers with the current culture, and the invariant default
		// keeps a period as the decimal point.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Application.levels["rennevel"] = RennevelScene;
		Application.levels["site"] = SiteScene;
		Application.levels["pano"] = PanoScene;
		// The first argument names the start level; a name that was not registered throws from the
		// dictionary lookup.
		Application.LoadLevel(args.Length > 0 ? args[0] : "rennevel");
		string line;
		while ((line = Console.ReadLine()) != null) {
			// Text after '#' is dropped, so "frames 10  # settle" gives [frames, 10].
			string[] w = line.Split('#')[0].Split(none, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length > 0) Command(w);
		}
	}

	/// <summary>
	/// Parses "0.5" the same in any locale; bad text throws FormatException, which nothing here
	/// catches, so it ends the program.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Command(string[] w) {
		switch (w[0]) {
			// "frames N" runs N frames in turn; zero or less runs none.
			case "frames": for (int i = int.Parse(w[1]); i > 0; i--) Player.Frame(); break;
			case "mouse":
				// "down x y" sets the one-frame press and its position, and "up" sets the
				// one-frame release; any other second word takes two numbers as the Mouse X and Y
				// axes, which stay until changed.
				if (w[1] == "down") { Input.mouseButtonDown = true; Input.mousePosition = new Vector3(F(w[2]), F(w[3]), 0); }
				else if (w[1] == "up") Input.mouseButtonUp = true;
				else { Input.axes["Mouse X"] = F(w[2]); Input.axes["Mouse Y"] = F(w[3]); }
				break;
			case "axis": Input.axes[w[1]] = F(w[2]); break;
			// The scroll axis is removed at the end of each frame.
			case "scroll": Input.axes["Mouse ScrollWheel"] = F(w[1]); break;
			// A key stays held until a release command names it.
			case "key": Input.keys.Add(w[1]); break;
			case "release": Input.keys.Remove(w[1]); break;
			case "touch":
				// Each touch takes four numbers, x y dx dy, and integer division drops leftover
				// words: "touch 100 200 5 0" makes one touch at (100, 200) moving (5, 0).
				Input.touches = Enumerable.Range(0, (w.Length - 1) / 4).Select(i => new Touch {
					position = new Vector2(F(w[1 + 4 * i]), F(w[2 + 4 * i])), deltaPosition = new Vector2(F(w[3 + 4 * i]), F(w[4 + 4 * i])) }).ToArray();
				break;
			case "click": Nth(w, 0).SendMessage("OnClick"); break;
			// Keeps one word before the index for the flag; any word "on" gives true, so "hover
			// Button off 2" sends false to the second Button.
			case "hover": Nth(w, 1).SendMessage("OnHover", w.Contains("on")); break;
			case "load": Application.LoadLevel(w[1]); break;
			case "dump":
				string name = string.Join(" ", w, 1, w.Length - 1);
				// With a name, each object of exactly that name is dumped with its subtree;
				// without one, every root object is.
				foreach (GameObject o in Player.objects.Where(o => w.Length > 1 ? o.name == name : o.transform.parent == null).ToList()) Dump(o.transform, 0);
				break;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
	}

	// The N-th (from 1) active object named by the words after the command, less the given count of words and N.
	static GameObject Nth(string[] w, int words) {
		// TryParse leaves n at 0 when the last word is not a number; "click Site North 2" gives
		// count 2, name "Site North" and n 2, so a name ending in a number loses that word to the
		// index.
		int n, count = int.TryParse(w[w.Length - 1], out n) ? w.Length - 2 - words : w.Length - 1 - words;
		string name = string.Join(" ", w, 1, count);
		// Math.Max sends 0 and negatives to the first match; too few matches throw from ElementAt.
		return Player.objects.Where(o => o.name == name && o.activeInHierarchy).ElementAt(Math.Max(n, 1) - 1);
	}

	static void Dump(Transform t, int depth) {
		GameObject o = t.gameObject;
		// " off" shows only the object's own flag, so a child of an inactive parent shows none.
		string line = new string(' ', 2 * depth) + o.name + (o.activeSelf ? "" : " off") + " pos " + t.position + " rot " + t.eulerAngles + " scale " + t.lossyScale;
		// Skips components[0], the Transform that the GameObject constructor adds first.
		foreach (Component c in o.components.Skip(1)) {
			line += " | " + c.GetType().Name;
			if (c is Camera) line += " fov " + ((Camera)c).fieldOfView.ToString("0.##") + (((Camera)c).orthographic ? " orthographic" : " perspective");
			if (c is Renderer) {
				Material m = ((Renderer)c).material;
				line += " " + m.shader.name + " " + m.color + (m.mainTexture == null ? "" : " texture " + m.mainTexture.name + " " + m.mainTexture.wrapMode);
			}
			if (c is UILabel) line += " \"" + ((UILabel)c).text + "\"";
			if (c is AudioSource) {
				AudioSource a = (AudioSource)c;
				line += " clip " + (a.clip == null ? "none" : a.clip.name) + " volume " + a.volume + (a.isPlaying ? " playing" : "");
			}
			if (c is MeshFilter) line += " vertices " + ((MeshFilter)c).sharedMesh.vertices.Length + " triangles " + ((MeshFilter)c).sharedMesh.triangles.Length / 3;
		}
		Console.WriteLine(line);
		foreach (Transform child in t) Dump(child, depth + 1);
	}

	/// <summary>
	/// Position is set before parent, and the parent setter keeps the world pose, so position is in
	/// world space: Gallery at (145, 8, -10) under Upper Level at (150, 8, 0) gets local (-5, 0,
	/// -10).
	/// </summary>
	static GameObject Make(string name, Vector3 position, Transform parent, params Type[] components) {
		GameObject o = new GameObject(name);
		foreach (Type c in components) o.AddComponent(c);
		o.transform.position = position;
		o.transform.parent = parent;
		return o;
	}

	// Main Camera with the given camera script, and the Camera Target it looks at.
	static GameObject MainCamera(Type script) {
		GameObject camera = Make("Main Camera", Vector3.zero, null, typeof(Camera), script);
		camera.tag = "MainCamera";
		GameObject target = Make("Camera Target", Vector3.zero, null);
		// Only a CameraOrbiter is handed the target; the target is also returned for the manager.
		if (script == typeof(CameraOrbiter)) camera.GetComponent<CameraOrbiter>().target = target;
		return target;
	}

	static void Button(string level) {
		Make("Button", Vector3.zero, null, typeof(SceneChange)).GetComponent<SceneChange>().levelName = level;
	}

	static BasicManager Manager(GameObject target) {
		// Camera.main finds the tagged Main Camera, so MainCamera must run before this.
		BasicManager manager = Make("Manager", Vector3.zero, null, typeof(BasicManager), typeof(AudioSource)).GetComponent<BasicManager>();
		manager.cameraTarget = target;
		manager.currentCamera = Camera.main;
		return manager;
	}

	static GameObject PanoNode(Vector3 position) {
		GameObject node = Make("PanoNode", position, null, typeof(PanoNode));
		node.GetComponent<PanoNode>().imageid = 50001;
		// The panels array needs at least six slots; each panel is a child at the node's position,
		// named by its side.
		for (int i = 0; i < 6; i++)
			node.GetComponent<PanoNode>().panels[i] = Make(global::PanoNode.sideNames[i], position, node.transform, typeof(MeshRenderer));
		return node;
	}

	static void RennevelScene() {
		GameObject target = MainCamera(typeof(CameraOrbiter));
		Rennevel manager = Make("Manager", Vector3.zero, null, typeof(Rennevel)).GetComponent<Rennevel>();
		manager.cameraTarget = target;
		manager.imageSprite = Make("ImageViewSprite", new Vector3(0, 0, 50), null, typeof(MeshRenderer));
		manager.imageSprite.SetActive(false);
		Button("site");
	}

	static void SiteScene() {
		GameObject target = MainCamera(typeof(CameraOrbiter));
		BasicManager manager = Manager(target);
		manager.itemLabel = Make("Item Label", Vector3.zero, null, typeof(UILabel)).GetComponent<UILabel>();
		manager.itemLabel.gameObject.SetActive(false);
		manager.clips = Enumerable.Range(1, 5).Select(i => new AudioClip { name = "clip " + i }).ToArray();

		GameObject north = Make("Site North", Vector3.zero, null, typeof(Site));
		north.GetComponent<Site>().siteMassingItems = new[] { Make("Massing North", Vector3.zero, north.transform, typeof(MeshRenderer)) };
		Make("Tower", new Vector3(10, 0, 5), north.transform, typeof(SceneItem)).GetComponent<SceneItem>().title = "Tower";

		GameObject south = Make("Site South", new Vector3(150, 0, 0), null, typeof(Site));
		south.GetComponent<Site>().gotoRadius = 100;
		south.GetComponent<Site>().siteMassingItems = new[] { Make("Massing South", new Vector3(150, 0, 0), south.transform, typeof(MeshRenderer)) };
		GameObject level = Make("Upper Level", new Vector3(150, 8, 0), south.transform);
		Make("Gallery", new Vector3(145, 8, -10), level.transform, typeof(SceneItem)).GetComponent<SceneItem>().title = "Gallery";

		GameObject node = PanoNode(new Vector3(75, 5, 40));
		node.AddComponent<PanoNodeShell>().pano = node.GetComponent<PanoNode>();
		Button("pano");
	}

	static void PanoScene() {
		Manager(MainCamera(typeof(CameraPano)));
		PanoNode(Vector3.zero);
		Button("rennevel");
	}
}
