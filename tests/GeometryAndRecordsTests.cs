/*
 * Checks the meshes built for image cards and planes, and the key-value records for images and
 * buildings. Covering counts the triangles under a point, so a card can be shown tiled by its
 * triangles with no gap or overlap. The plane tests read vertex bounds, counts and face normals.
 * The record tests read, overwrite and print attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GeometryAndRecordsTests {
	/// <summary>
	/// A point is inside a triangle when the cross products of all three edges with the point share
	/// a sign, in either winding. A point on an edge gives zero and is not counted.
	/// </summary>
	static int Covering(Mesh mesh, float x, float y) {
		int count = 0;
		for (int t = 0; t < mesh.triangles.Length; t += 3) {
			Vector3 a = mesh.vertices[mesh.triangles[t]], b = mesh.vertices[mesh.triangles[t + 1]], c = mesh.vertices[mesh.triangles[t + 2]];
			Func<Vector3, Vector3, float> side = (p, q) => (q.x - p.x) * (y - p.y) - (q.y - p.y) * (x - p.x);
			float s1 = side(a, b), s2 = side(b, c), s3 = side(c, a);
			if ((s1 > 0 && s2 > 0 && s3 > 0) || (s1 < 0 && s2 < 0 && s3 < 0)) count++;
		}
		return count;
	}

	[Fact]
	public void ImageCardIsAQuadFullyCoveredByItsTwoTriangles() {
		Engine.Reset();
		GameObject card = new AMImageCard().generateSprite();
		Mesh mesh = card.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) }, mesh.uv);
		// Probe points lie on both sides of the diagonal x = y, so each must fall in exactly one
		// triangle.
		foreach (float[] p in new[] { new float[] { 75, 25 }, new float[] { 25, 75 }, new float[] { 5, 95 }, new float[] { 95, 5 }, new float[] { 50, 90 } })
			Assert.Equal(1, Covering(mesh, p[0], p[1]));
		Assert.NotNull(card.renderer);
		Assert.NotNull(card.GetComponent<BoxCollider>());
	}

	[Theory]
	[InlineData("Y", -5, 5, 0, 0, -10, 10)]
	[InlineData("X", 0, 0, 0, 20, -5, 5)]
	[InlineData("Z", -5, 5, 0, 20, 0, 0)]
	public void PlaneStandsOnItsAxisWithBothSides(string axis, float x0, float x1, float y0, float y1, float z0, float z1) {
		Engine.Reset();
		PlaneGenerator generator = new PlaneGenerator();
		generator.axis = axis;
		Mesh mesh = generator.generate("plane " + axis, 10, 20, 2, 2, true, true).GetComponent<MeshFilter>().sharedMesh;
		// Two bays each way give a 3 × 3 grid of 9 vertices; doubled for the back face, that makes
		// 18.
		Assert.Equal(18, mesh.vertices.Length);
		Assert.Equal(new[] { x0, x1, y0, y1, z0, z1 }, new[] { mesh.vertices.Min(v => v.x), mesh.vertices.Max(v => v.x),
			mesh.vertices.Min(v => v.y), mesh.vertices.Max(v => v.y), mesh.vertices.Min(v => v.z), mesh.vertices.Max(v => v.z) });
		// Each bay's front triangle and its back twin face opposite ways, across the plane.
		Func<int, Vector3> normal = t => Vector3.Cross(mesh.vertices[mesh.triangles[t + 1]] - mesh.vertices[mesh.triangles[t]],
			mesh.vertices[mesh.triangles[t + 2]] - mesh.vertices[mesh.triangles[t]]);
		Vector3 front = normal(0), back = normal(6);
		Assert.True(front.x * back.x + front.y * back.y + front.z * back.z < 0);
		// The front normal lies along x for axis X and along y for axis Y, to three decimals. For
		// Z both parts are zero.
		Assert.Equal(axis == "X" ? 1 : 0, Math.Abs(front.normalized.x), 3);
		Assert.Equal(axis == "Y" ? 1 : 0, Math.Abs(front.normalized.y), 3);
	}

	[Fact]
	public void PlaneOverloadsGiveTheirDefaultsAndAnInvisiblePlaneHasNoRenderer() {
		Engine.Reset();
		PlaneGenerator generator = new PlaneGenerator();
		GameObject plain = generator.generate();
		Assert.Equal("plane", plain.name);
		Assert.Equal(50, plain.GetComponent<MeshFilter>().sharedMesh.vertices.Length);
		Assert.Equal(5, plain.GetComponent<MeshFilter>().sharedMesh.vertices.Max(v => v.x));
		Assert.Equal(1, generator.generate("unit", 2, 2).GetComponent<MeshFilter>().sharedMesh.vertices.Max(v => v.z));
		// (3 + 1) × (2 + 1) = 12 grid points per side, twice over, so this overload builds both
		// sides.
		Assert.Equal(2 * 4 * 3, generator.generate("bays", 10, 10, 3, 2).GetComponent<MeshFilter>().sharedMesh.vertices.Length);
		Assert.NotNull(generator.generate("named").renderer);
		// A false first flag leaves the plane without a renderer.
		Assert.Null(generator.generate("hidden", 1, 1, 1, 1, false, true).renderer);
	}

	[Fact]
	public void ImageObjectReadsSavesAndSerializesByKey() {
		ImageObject image = new ImageObject(new Dictionary<string, object> { { "id", "7" }, { "width", "1400" }, { "note", "tall" } });
		Assert.Equal(1400, image.getFloat("width"));
		// A missing orien reads as 0, but a missing height throws, and a non-number throws
		// FormatException.
		Assert.Equal(0, image.getFloat("orien"));
		Assert.Throws<KeyNotFoundException>(() => image.getFloat("height"));
		Assert.Throws<FormatException>(() => image.getFloat("note"));
		Assert.Equal("Y", image.getAxis());
		image.saveKeyValue("axis", "X");
		image.saveKeyValue("width", "700");
		Assert.Equal("X", image.getAxis());
		Assert.Equal(700, image.getFloat("width"));
		// serialize prints JSON to the console; Logged captures it and MiniJSON must read it back
		// to the same attrs.
		string json = Engine.Logged(image.serialize).Trim();
		Assert.Equal(image.attrs, MiniJSON.Json.Deserialize(json) as Dictionary<string, object>);
	}

	[Fact]
	public void BuildingReadsNumbersAndPrintsItself() {
		Building building = new Building(new Dictionary<string, object> { { "id", "1063" }, { "name", "Hall" }, { "plan_image_id", "34587" }, { "beg_year", "1850" } });
		Assert.Equal(1850, building.getFloat("beg_year"));
		Assert.Throws<KeyNotFoundException>(() => building.getFloat("end_year"));
		// toString puts a space before each of the first two fields, a newline after the id and no
		// spaces around the last equals sign.
		Assert.Equal(" id = 1063\n name = Hall plan_image_id=34587", building.toString());
	}
}
