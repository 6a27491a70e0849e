/*
 * Loads the drawings scene against a local content server and checks how the manager stands
 * building drawings up as image planes, places station points and shows a clicked point's image.
 * It also checks how mouse presses either move the camera target or turn the view, and how moved
 * drawings are written back. Scene builds the camera, target, manager and hidden image sprite,
 * then runs frames. The tests then read the resulting objects by name through Engine.Find and
 * MaterialOf.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DrawingsTests {
	// The drawings scene as the engine loads it, against a fresh server, after the given frames.
	static Rennevel Scene(int frames) {
		Engine.Reset();
		Engine.Serve();
		// Set orthographic here; the edge-drag test expects the camera to be perspective after one
		// frame.
		Engine.MainCamera(typeof(CameraOrbiter)).camera.orthographic = true;
		Rennevel manager = Engine.Make("Manager", Vector3.zero, typeof(Rennevel)).GetComponent<Rennevel>();
		manager.cameraTarget = Engine.Find("Camera Target");
		manager.imageSprite = Engine.Make("ImageViewSprite", Vector3.zero, typeof(MeshRenderer));
		// Hidden at first; clicking a station point is expected to make it active.
		manager.imageSprite.SetActive(false);
		Engine.Frames(frames);
		return manager;
	}

	static Material MaterialOf(string image) {
		return Engine.Find("image " + image).renderer.material;
	}

	[Fact]
	public void StartStandsUpTheDrawingsOfBothBuildings() {
		// Logged captures Debug.Log output over the first three frames, when each building's name
		// and plan image id are printed and the plan material is still Transparent/Diffuse at
		// alpha 0.5.
		string log = Engine.Logged(() => Scene(3));
		Assert.Contains("name = Hall of the North Quay plan_image_id=34587", log);
		Assert.Contains("name = Chapel on the Hill plan_image_id=34601", log);
		Assert.Equal("Transparent/Diffuse", MaterialOf("34587").shader.name);
		Assert.Equal(0.5f, MaterialOf("34587").color.a);

		// One frame later the drawings sit at their stored places and sizes. The plan now has its
		// texture and an opaque self-lit shader, while the west elevation uses a cutout shader at
		// alpha 0.6.
		Engine.Frames(1);
		Assert.Equal(150, Engine.Find("Rennevel Model 1037").transform.position.x);
		GameObject plan = Engine.Find("image 34587"), elevation = Engine.Find("image 34588"), west = Engine.Find("image 34601");
		Assert.Equal("Rennevel Model 1063", plan.transform.parent.parent.gameObject.name);
		Engine.Near(new Vector3(140, 1, 100), plan.transform.localScale);
		Engine.Near(new Vector3(1, 60, 120), elevation.transform.localScale);
		Engine.Near(new Vector3(-50, 0, 0), elevation.transform.position);
		Engine.Near(new Vector3(80, 40, 1), west.transform.localScale);
		Engine.Near(new Vector3(150, 0, -45), west.transform.position);
		Engine.Near(90, west.transform.eulerAngles.y);
		Assert.Equal("Self-Illumin/Diffuse", MaterialOf("34587").shader.name);
		Assert.Equal(1, MaterialOf("34587").color.a);
		Assert.Equal("http://imagemap.example/media/images/34587_large.jpg", MaterialOf("34587").mainTexture.name);
		Assert.Equal("Transparent/Cutout/Diffuse", MaterialOf("34601").shader.name);
		Assert.Equal(0.6f, MaterialOf("34601").color.a);
	}

	[Fact]
	public void StationPointsArePlacedOnTheirDrawing() {
		Rennevel manager = Scene(4);
		Transform plots = Engine.Find("plots").transform;
		Assert.Equal("Rennevel Model 1063", plots.parent.gameObject.name);
		ImageStandpoint[] points = plots.Cast<Transform>().Select(t => t.gameObject.GetComponent<ImageStandpoint>()).ToArray();
		Assert.Equal(2, points.Length);
		Engine.Near(new Vector3(0, 3, 0), points[0].transform.position);
		Engine.Near(new Vector3(30, 11, -50), points[1].transform.position);
		Engine.Near(135, points[1].transform.eulerAngles.y);
		Assert.Same(manager, points[1].manager);
		// Boxed into one array so the file name and both float sizes are compared in a single
		// assertion.
		Assert.Equal(new object[] { "34591.jpg", 600f, 800f }, new object[] { points[1].filename, points[1].width, points[1].height });
	}

	[Fact]
	public void ClickingAStationPointShowsItsImage() {
		Rennevel manager = Scene(4);
		// Sends OnClick to the second object made from the station point prefab.
		Player.objects.Where(o => o.name == "CameraStationPointPrefab(Clone)").ElementAt(1).SendMessage("OnClick");
		Engine.Frames(2);
		Texture texture = manager.imageSprite.renderer.material.mainTexture;
		Assert.True(manager.imageSprite.activeSelf);
		Assert.EndsWith("/images/700/34591.jpg", texture.name);
		Assert.Equal(TextureWrapMode.Clamp, texture.wrapMode);
		// The sprite keeps the 600 × 800 picture's proportions at a fifth of its size: 120 × 160.
		Engine.Near(new Vector3(120, 160, 1), manager.imageSprite.transform.localScale);
	}

	[Fact]
	public void EdgeDragsMoveTheTargetAndOtherPressesTurnTheView() {
		Rennevel manager = Scene(1);
		CameraOrbiter orbiter = Camera.main.gameObject.GetComponent<CameraOrbiter>();
		Assert.False(Camera.main.orthographic);
		Input.mouseButtonDown = true;
		// A press 10 px from the left edge with a leftward drag moves the target rather than
		// turning the view.
		Input.mousePosition = new Vector3(10, 300, 0);
		Input.axes["Mouse X"] = -5;
		Engine.Frames(15);
		Assert.True(manager.cameraTarget.transform.position.x > 75);
		Assert.False(orbiter.isDraggingView);
		Input.axes["Mouse X"] = 0;
		Input.mouseButtonUp = true;
		// After release the target settles at x = 150, where model 1037 stands in the first test.
		Engine.Frames(400);
		Engine.Near(new Vector3(150, 0, 0), manager.cameraTarget.transform.position);

		Input.mouseButtonDown = true;
		// A press mid-screen turns the view instead, only while the button stays down.
		Input.mousePosition = new Vector3(500, 300, 0);
		Engine.Frames(1);
		Assert.True(orbiter.isDraggingView);
		Input.mouseButtonUp = true;
		Engine.Frames(1);
		Assert.False(orbiter.isDraggingView);
	}

	[Fact]
	public void MovingADrawingStoresItsPlacementOnTheServer() {
		Scene(4);
		ImagePlane plane = Engine.Find("image 34587").transform.parent.gameObject.GetComponent<ImagePlane>();
		plane.rotate(30);
		plane.translate(1, 2, 3);
		Engine.Near(30, plane.planeGameObject.transform.eulerAngles.y);
		Engine.Near(new Vector3(1, 2, 3), plane.planeGameObject.transform.position);
		// rotate and translate also record the placement in the image's attrs, as strings.
		Assert.Equal(new object[] { "30", "1", "2", "3" }, new[] { "orien", "pos_x", "pos_y", "pos_z" }.Select(k => plane.imageObject.attrs[k]));
		// updateRelation sends those attrs to the server; reading the relation back shows the
		// stored position.
		plane.updateRelation();
		WWW stored = new WWW("http://imagemap.example/api?request=getRelatedItems&from_entity=Building&from_id=1063&to_entity=Image&relationship=drawing");
		Assert.Contains("\"id\":\"34587\",\"name\":\"Ground plan\"", stored.text);
		Assert.Contains("\"pos_x\":\"1\",\"pos_y\":\"2\",\"pos_z\":\"3\"", stored.text);
	}

	[Fact]
	public void AFailedDrawingsRequestCreatesNoPlanes() {
		Engine.Reset();
		// Points the scripts at a loopback port where the test expects no server to answer.
		Environment.SetEnvironmentVariable("WWW_SERVER", "http://127.0.0.1:1");
		Rennevel manager = Engine.Make("Manager", Vector3.zero, typeof(Rennevel)).GetComponent<Rennevel>();
		IEnumerator drawings = manager.getDrawings(new GameObject("Rennevel Model 1063"), new Building(new Dictionary<string, object> { { "id", "1063" } }));
		// Runs the coroutine to its end by hand, without frames, so any planes would already
		// exist.
		while (drawings.MoveNext()) { }
		Assert.DoesNotContain(Player.objects, o => o.name == "ImagePlane");
	}
}
