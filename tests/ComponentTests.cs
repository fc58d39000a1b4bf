/*
 * Jobs 17 to 23: the components that belong to other scenes, each in a small scene of its own run
 * for a frame or a physics step on the stand-in engine.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact builds a few objects, runs frames through EngineHost and reads back what the component
/// under test changed. xUnit creates a new instance for every fact, so the constructor's reset runs
/// before each one. AddTriangle and NewBody share the setup: one-triangle child renderers placed in
/// world space, and bodies with gravity off so that any velocity a fact sees comes from the
/// component.
/// </summary>
public class ComponentTests
{
	public ComponentTests()
	{
		EngineHost.Reset();
	}

	/// <summary>
	/// The child is parented first, so a_position is taken as a world position and stored relative
	/// to the parent; the triangle's vertices are the origin, +x and +y in the child's own space.
	/// </summary>
	private static MeshRenderer AddTriangle(GameObject a_parent, Vector3 a_position, Material a_material)
	{
		Mesh triangle = new Mesh();
		triangle.vertices = new Vector3[] { Vector3.zero, Vector3.right, Vector3.up };
		triangle.triangles = new int[] { 0, 1, 2 };
		GameObject child = new GameObject("child");
		child.transform.parent = a_parent.transform;
		child.transform.position = a_position;
		child.AddComponent<MeshFilter>().sharedMesh = triangle;
		MeshRenderer renderer = child.AddComponent<MeshRenderer>();
		renderer.sharedMaterial = a_material;
		return renderer;
	}

	[Fact]
	public void CombineChildren_merges_enabled_child_meshes_into_one_mesh_per_material()
	{
		GameObject single = new GameObject("single");
		single.transform.position = new Vector3(1, 0, 0);
		single.AddComponent<CombineChildren>();
		Material stone = new Material();
		MeshRenderer first = AddTriangle(single, new Vector3(0, 0, 0), stone);
		AddTriangle(single, new Vector3(2, 0, 0), stone);
		MeshRenderer disabled = AddTriangle(single, new Vector3(5, 0, 0), stone);
		disabled.enabled = false;

		// Two materials under one parent: no MeshFilter is expected on the parent, but one new
		// child per material, appended after the two originals at indices 2 and 3, each holding
		// one triangle's three vertices.
		GameObject mixed = new GameObject("mixed");
		mixed.AddComponent<CombineChildren>();
		AddTriangle(mixed, Vector3.zero, stone);
		AddTriangle(mixed, Vector3.zero, new Material());

		EngineHost.Frame(1f / 60f);

		Mesh combined = single.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(6, combined.vertices.Length);
		Assert.Equal(new int[] { 0, 1, 2, 3, 4, 5 }, combined.triangles);
		// Merged vertices are in the parent's local space: the parent is at x 1 and the first
		// child at world x 0, so its origin vertex becomes -1; the second child at world x 2 gives
		// vertex 3 the value 1. The disabled third child adds nothing, which leaves six vertices.
		Assert.Equal(-1f, combined.vertices[0].x, 3);
		Assert.Equal(1f, combined.vertices[3].x, 3);
		Assert.False(first.enabled);
		Assert.True(single.renderer.enabled);
		Assert.Same(stone, single.renderer.sharedMaterial);
		Assert.Null(mixed.GetComponent<MeshFilter>());
		Assert.Equal(4, mixed.transform.childCount);
		Assert.Equal("Combined mesh", mixed.transform.GetChild(2).name);
		Assert.Equal("Combined mesh", mixed.transform.GetChild(3).name);
		Assert.Equal(3, mixed.transform.GetChild(2).GetComponent<MeshFilter>().sharedMesh.vertices.Length);
	}

	[Fact]
	public void Drifter_starts_with_a_planar_velocity_and_a_z_spin_within_its_ranges()
	{
		GameObject go = new GameObject("drifter");
		Rigidbody body = go.AddComponent<Rigidbody>();
		Drifter drifter = go.AddComponent<Drifter>();
		drifter.initVelocityRange = 4f;
		drifter.initAngularVelocityRange = 2f;

		EngineHost.Frame(0.001f);

		// A velocity range of 4 allows each planar component from -2 to 2, half the range either
		// side, with z held at 0; the angular range of 2 likewise bounds the z spin to -1..1.
		Assert.InRange(body.velocity.x, -2f, 2f);
		Assert.InRange(body.velocity.y, -2f, 2f);
		Assert.Equal(0f, body.velocity.z);
		Assert.True(body.velocity.sqrMagnitude > 0f);
		Assert.Equal(0f, body.angularVelocity.x);
		Assert.InRange(body.angularVelocity.z, -1f, 1f);
	}

	[Fact]
	public void ExplotionAtMouseclick_pushes_the_bodies_listed_at_start_away_from_the_click()
	{
		GameObject cameraObject = new GameObject("camera");
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>().orthographicSize = 1f;
		cameraObject.transform.position = new Vector3(0, 0, -10);
		Rigidbody left = NewBody(new Vector3(-0.5f, 0, -9));
		Rigidbody right = NewBody(new Vector3(0.5f, 0, -9));
		Rigidbody far = NewBody(new Vector3(-7f, 0, -9));
		ExplotionAtMouseclick explosion = new GameObject("explosion").AddComponent<ExplotionAtMouseclick>();
		explosion.force = 10f;
		explosion.radius = 5f;
		// This first frame is when the bodies are listed; late is made after it and must not move
		// even though it is only 1 unit from the click, while far is 7 units off, outside radius
		// 5.
		EngineHost.Frame(0.001f);
		Rigidbody late = NewBody(new Vector3(1f, 0, -9));

		// For this orthographic camera at x 0, the screen centre maps to world x 0, so the bodies
		// at -0.5 and 0.5 are pushed apart.
		EngineHost.SetMouse(new Vector3(Screen.width / 2, Screen.height / 2, 0), true);
		EngineHost.Frame(0.02f);
		EngineHost.SetMouse(new Vector3(Screen.width / 2, Screen.height / 2, 0), false);
		EngineHost.Frame(0.02f);

		Assert.True(left.velocity.x < 0f);
		Assert.True(right.velocity.x > 0f);
		Assert.Equal(0f, late.velocity.x);
		Assert.Equal(0f, far.velocity.x);

		// With radius 0 the distance limit is expected to lapse: far, which was listed at start,
		// is now pushed in -x.
		explosion.radius = 0f;
		EngineHost.SetMouse(new Vector3(Screen.width / 2, Screen.height / 2, 0), true);
		EngineHost.Frame(0.02f);
		EngineHost.Frame(0.02f);
		Assert.True(far.velocity.x < 0f);
	}

	private static Rigidbody NewBody(Vector3 a_position)
	{
		GameObject go = new GameObject("body");
		go.transform.position = a_position;
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.useGravity = false;
		return body;
	}

	[Fact]
	public void Rolling_pushes_down_and_spins_only_an_active_prop()
	{
		Rigidbody body = NewBody(Vector3.zero);
		Prop prop = body.gameObject.AddComponent<Prop>();
		Rolling rolling = body.gameObject.AddComponent<Rolling>();
		rolling.gravity = 50f;
		rolling.moveForce = 10f;

		// With activeProp still false, one step must leave the body still; gravity is off, so the
		// later -y velocity can only come from Rolling's own push.
		EngineHost.Frame(0.02f);
		Assert.Equal(0f, body.velocity.y);

		prop.activeProp = true;
		EngineHost.Frame(0.02f);
		EngineHost.Frame(0.02f);
		Assert.True(body.velocity.y < 0f);
		Assert.True(body.angularVelocity.z > 0f);
	}

	[Fact]
	public void ScoreCounter_shows_the_hero_x_past_ten_and_freezes_green_at_game_over()
	{
		GameObject hero = new GameObject("hero");
		GUIText text = new GameObject("text").AddComponent<GUIText>();
		ScoreCounter counter = new GameObject("counter").AddComponent<ScoreCounter>();
		counter.guitext = text;
		counter.hero = hero;

		hero.transform.position = new Vector3(5f, 0, 0);
		EngineHost.Frame(1f / 60f);
		Assert.Equal("Score: 0", text.text);

		hero.transform.position = new Vector3(12.4f, 0, 0);
		EngineHost.Frame(1f / 60f);
		Assert.Equal("Score: 13", text.text);

		// After GameOver the text ignores the hero's move to x 20 and keeps 13, and the label is
		// expected to turn green, with g 0.75 and r 0.
		counter.GameOver();
		hero.transform.position = new Vector3(20f, 0, 0);
		EngineHost.Frame(1f / 60f);
		Assert.Equal("Score: 13", text.text);
		Assert.Equal(0.75f, text.material.color.g);
		Assert.Equal(0f, text.material.color.r);
	}

	[Fact]
	public void Shake_jitters_every_spline_point_within_half_the_shake_size()
	{
		GameObject go = new GameObject("spline");
		RageSpline spline = go.AddComponent<RageSpline>();
		spline.points = new Vector3[] { Vector3.zero, new Vector3(1, 1, 0), new Vector3(2, 0, 0) };
		Vector3[] before = (Vector3[])spline.points.Clone();
		go.AddComponent<Shake>().shakeSize = new Vector2(0.2f, 0.1f);

		// 300 frames at 1/60 s give five seconds of jitter; each point must stay within half the
		// shake size, ±0.1 in x and ±0.05 in y, never move in z, and at least one must have moved.
		for (int f = 0; f < 300; f++)
		{
			EngineHost.Frame(1f / 60f);
		}

		float moved = 0f;
		for (int i = 0; i < before.Length; i++)
		{
			Vector3 offset = spline.points[i] - before[i];
			Assert.InRange(offset.x, -0.1f, 0.1f);
			Assert.InRange(offset.y, -0.05f, 0.05f);
			Assert.Equal(0f, offset.z);
			moved += offset.sqrMagnitude;
		}
		Assert.True(moved > 0f);
	}

	private class Counter : MonoBehaviour
	{
		public int calls;

		/// <summary>
		/// Private and called nowhere here; CButton is expected to reach it through its name
		/// string.
		/// </summary>
		private void Fire()
		{
			calls++;
		}
	}

	[Fact]
	public void CButton_on_touch_invokes_the_named_method_of_the_chosen_script()
	{
		GameObject go = new GameObject("button");
		Counter target = go.AddComponent<Counter>();
		CButton button = go.AddComponent<CButton>();
		button.scriptWithMethodToInvoke = target;
		button.methodToInvoke = "Fire";
		EngineHost.Frame(1f / 60f);

		button.OnTouch();
		EngineHost.Frame(1f / 60f);

		Assert.Equal(1, target.calls);
	}
}
