/*
 * Drives the panorama camera script with simulated mouse, key, scroll and touch input set between
 * Engine.Frames calls. It checks the yaw, pitch and field of view the script aims for, and the
 * rotation the camera settles to.
 */
using UnityEngine;
using Xunit;

public class CameraPanoTests {
	/// <summary>
	/// Runs one frame after setup so the camera script has updated once before any input is set.
	/// </summary>
	static CameraPano Pano() {
		Engine.Reset();
		CameraPano pano = Engine.MainCamera(typeof(CameraPano)).GetComponent<CameraPano>();
		Engine.Frames(1);
		return pano;
	}

	[Fact]
	public void DragTurnsTheViewSlowerWhenZoomedInAndHoldsThePitch() {
		CameraPano pano = Pano();
		Input.mouseButtonDown = true;
		Input.axes["Mouse X"] = 1;
		Engine.Frames(1);
		Assert.True(pano.isDraggingView);
		Engine.Near(15 + 10000 / 1024f, pano.desiredAlpha);
		pano.camera.fieldOfView = 20;
		Engine.Frames(1);
		// The first frame added 10000/1024 ≈ 9.77 to a yaw of 15. At field of view 20 the next
		// frame adds a third of that, giving 15 + 9.77 × 4/3 ≈ 28.02.
		Engine.Near(15 + 10000 / 1024f * 4 / 3, pano.desiredAlpha);
		Input.axes["Mouse X"] = 0;
		Input.axes["Mouse Y"] = 100;
		Engine.Frames(1);
		Assert.Equal(-89, pano.desiredBeta);
		Input.mouseButtonUp = true;
		Input.axes.Clear();
		Engine.Frames(300);
		Assert.False(pano.isDraggingView);
		// The pitch held at -89 reads back from eulerAngles as 271.
		Engine.Near(new Vector3(271, 15 + 10000 / 1024f * 4 / 3, 0), pano.transform.eulerAngles, 0.1f);
	}

	[Fact]
	public void ArrowKeysTurnTheView() {
		CameraPano pano = Pano();
		Input.keys.Add("left");
		Input.axes["Horizontal"] = -1;
		Engine.Frames(3);
		Engine.Near(15 - 3 * 200 / 60f, pano.desiredAlpha);
	}

	[Fact]
	public void ScrollAndPinchChangeTheFieldOfViewWithinItsRange() {
		CameraPano pano = Pano();
		Input.axes["Mouse ScrollWheel"] = 2;
		Engine.Frames(1);
		Assert.Equal(50, pano.desiredFieldOfView);
		Input.axes["Mouse ScrollWheel"] = 100;
		Engine.Frames(1);
		Assert.Equal(20, pano.desiredFieldOfView);
		Engine.Frames(120);
		Engine.Near(20, pano.camera.fieldOfView, 0.1f);
		// Fingers 100 px apart moving to 300 px apart, then back together, twice.
		Input.touches = new[] { new Touch { position = new Vector2(300, 300), deltaPosition = new Vector2(-100, 0) },
			new Touch { position = new Vector2(600, 300), deltaPosition = new Vector2(100, 0) } };
		Engine.Frames(1);
		Assert.Equal(20, pano.desiredFieldOfView);
		for (int i = 0; i < 2; i++) {
			Input.touches = new[] { new Touch { position = new Vector2(450, 300), deltaPosition = new Vector2(100, 0) },
				new Touch { position = new Vector2(550, 300), deltaPosition = new Vector2(-100, 0) } };
			Engine.Frames(1);
		}
		Assert.Equal(160, pano.desiredFieldOfView);
	}
}
