/*
 * Builds a site scene by hand and checks the site manager's hover labels and click selection that
 * walks up to the enclosing site. It also covers massing hidden when the camera orbits close,
 * keyboard strafing and edge drags of the camera target, and panorama nodes that load six face
 * textures and play audio clips. Scene wires the camera, target, label, five clips and one site
 * with a massing child into the manager. Item parents a titled SceneItem under a given transform.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SiteTests {
	// Camera, target and manager of the site scene, and one site at the origin with a massing object.
	static BasicManager Scene() {
		Engine.Reset();
		GameObject camera = Engine.MainCamera(typeof(CameraOrbiter));
		BasicManager manager = Engine.Make("Manager", Vector3.zero, typeof(BasicManager), typeof(AudioSource)).GetComponent<BasicManager>();
		manager.currentCamera = camera.camera;
		manager.cameraTarget = Engine.Find("Camera Target");
		manager.itemLabel = Engine.Make("Item Label", Vector3.zero, typeof(UILabel)).GetComponent<UILabel>();
		manager.itemLabel.gameObject.SetActive(false);
		// Five named clips so the panorama test can tell which one is playing.
		manager.clips = Enumerable.Range(0, 5).Select(i => new AudioClip { name = "clip " + i }).ToArray();
		GameObject site = Engine.Make("Site", Vector3.zero, typeof(Site));
		site.GetComponent<Site>().siteMassingItems = new[] { Engine.Make("Massing", Vector3.zero) };
		site.GetComponent<Site>().siteMassingItems[0].transform.parent = site.transform;
		return manager;
	}

	static SceneItem Item(string name, Vector3 position, Transform parent) {
		SceneItem item = Engine.Make(name, position, typeof(SceneItem)).GetComponent<SceneItem>();
		item.title = name;
		item.transform.parent = parent;
		return item;
	}

	[Fact]
	public void HoveringShowsTheTitleAndLeavingHidesIt() {
		BasicManager manager = Scene();
		SceneItem tower = Item("Tower", new Vector3(10, 0, 5), Engine.Find("Site").transform);
		Engine.Frames(1);
		tower.gameObject.SendMessage("OnHover", true);
		Assert.True(manager.itemLabel.gameObject.activeSelf);
		Assert.Equal("Tower", manager.itemLabel.text);
		tower.gameObject.SendMessage("OnHover", false);
		Assert.False(manager.itemLabel.gameObject.activeSelf);
	}

	[Fact]
	public void SelectingFindsTheSiteOfAnItemALevelLowerAndNeverZoomsOut() {
		BasicManager manager = Scene();
		GameObject level = Engine.Make("Upper Level", new Vector3(0, 8, 0));
		level.transform.parent = Engine.Find("Site").transform;
		SceneItem gallery = Item("Gallery", new Vector3(10, 8, 5), level.transform);
		// gotoRadius sets the orbit radius asked for after selecting an item in this site.
		Engine.Find("Site").GetComponent<Site>().gotoRadius = 100;
		Engine.Frames(1);
		CameraOrbiter orbiter = manager.orbiter;
		gallery.gameObject.SendMessage("OnClick");
		Assert.Same(Engine.Find("Site"), manager.selectedSite);
		Assert.Equal("Gallery", manager.itemLabel.text);
		// The gallery keeps its world position when parented, so the target is its point raised by
		// 10: y = 8 + 10 = 18.
		Engine.Near(new Vector3(10, 18, 5), manager.desiredCameraTargetPosition);
		Assert.Equal(new[] { 100f, 30f }, new[] { orbiter.desiredRadius, orbiter.desiredBeta });
		Engine.Frames(300);
		// Raising gotoRadius to 300 and clicking again leaves the radius near 100, so selection
		// only brings the orbit closer.
		Engine.Find("Site").GetComponent<Site>().gotoRadius = 300;
		gallery.gameObject.SendMessage("OnClick");
		Engine.Near(100, orbiter.desiredRadius, 0.5f);
	}

	[Fact]
	public void XrayHidesTheMassingWithinItsDistanceAndShowsItOutside() {
		BasicManager manager = Scene();
		Engine.Frames(1);
		manager.selectedSite = Engine.Find("Site");
		GameObject massing = Engine.Find("Massing");
		Engine.Frames(1);
		Assert.True(massing.activeSelf);
		// At radius 100 the massing is hidden; at 250 it shows again.
		manager.orbiter.desiredRadius = 100;
		Engine.Frames(300);
		Assert.False(massing.activeSelf);
		manager.orbiter.desiredRadius = 250;
		Engine.Frames(300);
		Assert.True(massing.activeSelf);
	}

	[Fact]
	public void KeysStrafeTheTargetEdgeDragsSnapItAndOtherPressesTurnTheView() {
		BasicManager manager = Scene();
		Engine.Frames(1);
		Input.axes["Horizontal"] = 1;
		Engine.Frames(60);
		Input.axes["Horizontal"] = 0;
		// Sixty frames of full Horizontal move the target 50 along x and not at all along z.
		Engine.Near(50, manager.desiredCameraTargetPosition.x);
		Engine.Near(0, manager.desiredCameraTargetPosition.z);
		Input.mouseButtonDown = true;
		// A press near the right edge with a leftward drag moves the target, which settles at x =
		// 150 after release.
		Input.mousePosition = new Vector3(1000, 300, 0);
		Input.axes["Mouse X"] = -10;
		Engine.Frames(5);
		Input.axes["Mouse X"] = 0;
		Input.mouseButtonUp = true;
		Engine.Frames(300);
		Engine.Near(new Vector3(150, 0, 0), manager.cameraTarget.transform.position);
		Input.mouseButtonDown = true;
		Input.mousePosition = new Vector3(500, 300, 0);
		Engine.Frames(1);
		Assert.True(manager.orbiter.isDraggingView);
	}

	[Fact]
	public void APanoramaLoadsItsFacesAndItsShellTakesTheCameraInWithTheClipsInTurn() {
		BasicManager manager = Scene();
		Engine.Serve();
		PanoNode node = Engine.Make("PanoNode", new Vector3(75, 5, 40), typeof(PanoNode), typeof(PanoNodeShell)).GetComponent<PanoNode>();
		node.imageid = 50001;
		// One panel per side name, in the order of sideNames, each at the node's position; the
		// face index in each texture name follows that order.
		node.panels = PanoNode.sideNames.Select(side => Engine.Make(side, node.transform.position, typeof(MeshRenderer))).ToArray();
		node.gameObject.GetComponent<PanoNodeShell>().pano = node;
		Engine.Frames(3);
		for (int i = 0; i < 6; i++) {
			Assert.Equal("http://images.example/media/images/pano_50001_face_512_" + i + ".jpg", node.panels[i].renderer.material.mainTexture.name);
			Assert.Equal(TextureWrapMode.Clamp, node.panels[i].renderer.material.mainTexture.wrapMode);
		}
		node.gameObject.SendMessage("OnClick");
		Engine.Near(node.transform.position, manager.desiredCameraTargetPosition);
		// Clicking puts the target on the node with radius 0, taking the camera inside the shell,
		// and starts clip 0 at volume 0.4.
		Assert.Equal(0, manager.orbiter.desiredRadius);
		Assert.Equal("clip 0", manager.audio.clip.name);
		Assert.Equal(0.4f, manager.audio.volume);
		Assert.True(manager.audio.isPlaying);
		// After six clicks in all, clip 0 is still the one loaded and currentClip has moved on to
		// 1.
		for (int i = 1; i < 6; i++) node.gameObject.SendMessage("OnClick");
		Assert.Equal("clip 0", manager.audio.clip.name);
		Assert.Equal(1, manager.currentClip);
	}

	[Fact]
	public void SceneChangeLoadsTheSceneItNames() {
		Engine.Reset();
		Application.levels["next"] = () => new GameObject("In the next scene");
		GameObject button = Engine.Make("Button", Vector3.zero, typeof(SceneChange));
		button.GetComponent<SceneChange>().levelName = "next";
		button.SendMessage("OnClick");
		// Loading the level leaves only the object its builder made; every earlier object, the
		// button included, is gone.
		Assert.Equal(new[] { "In the next scene" }, Player.objects.Select(o => o.name));
	}
}
