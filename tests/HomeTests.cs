/*
 * Runs the example scene under xUnit, rebuilding it before each test and driving it the way
 * Program's Main does: messages sent to an object's components, Player.Lift followed by a frame
 * for a finger lift, and counted Player.Frame calls. Results are read back from shared static
 * state, namely Player.scene, Application.targetFrameRate, Time.timeScale, the bird's Animator and
 * objects' forward vectors. Because all of that is static, each test depends on Build's
 * Player.Reset to start from the same state.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using N = System.Numerics;

// Each test starts from the example's scene, afresh, and drives it as the host does.
public class HomeTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this rebuild precedes every one.
	/// </summary>
	public HomeTests() => Home.Build();

	static GameObject Find(string name) => GameObject.Find(name);
	static void Send(string method, object value = null, string to = "Camera") => Find(to).SendMessage(method, value);
	static string[] Themes => Player.scene.Where(g => g.name.EndsWith("(Clone)")).Select(g => g.name).ToArray();
	static (int, float) Rate => (Application.targetFrameRate, Time.timeScale);
	static bool Jumping => Find("Bird").GetComponent<Animator>().GetBool("Jump");
	static N.Vector3 Forward(string name) => N.Vector3.Transform(N.Vector3.UnitZ, Find(name).transform.rotation);
	/// <summary>
	/// At a viewpoint means within 0.1 units of its position and within 0.01 of its forward
	/// direction.
	/// </summary>
	static bool AtView(int i) => Vector3.Distance(Find("Camera").transform.position, Find("View" + i).transform.position) < 0.1f && Vector3.Distance(Forward("Camera"), Forward("View" + i)) < 0.01f;

	static void Frames(int n)
	{
		for (; n > 0; n--)
		{
			Player.Frame();
		}
	}

	/// <summary>
	/// The lift is seen only by this frame's Updates, as Frame clears it afterwards.
	/// </summary>
	static void Tap(float x, float y)
	{
		Player.Lift(new Vector3(x, y, 0));
		Player.Frame();
	}

	[Fact]
	public void StartUpLoadsDefaultThemesAtStaticRateAndGoesToViewpoint2()
	{
		Assert.Equal(new[] { "Sea(Clone)", "Forest(Clone)", "Sky(Clone)" }, Themes);
		Assert.Equal((5, 1f), Rate);
		Frames(60);
		Assert.True(AtView(2));
		Home.Build(2);
		Frames(60);
		Assert.True(AtView(1));
	}

	[Fact]
	public void GlideEasesOntoViewpointThenPowerSaveRestsAtStaticRateAndPausedTime()
	{
		Send("SetSimulateCamOffset", "RIGHT");
		Frames(5);
		Assert.False(AtView(1));
		Assert.Equal((25, 1f), Rate);
		Frames(60);
		Assert.True(AtView(1));
		Assert.Equal((5, 0f), Rate);
	}

	[Fact]
	public void SwipeWrapsAtBothEndsAndWakesToDynamicRate()
	{
		Send("SetSimulateCamOffset", "LEFT");
		Frames(60);
		Assert.True(AtView(0));
		Send("SetSimulateCamOffset", "RIGHT");
		Assert.Equal((25, 1f), Rate);
		Frames(60);
		Assert.True(AtView(2));
	}

	[Fact]
	public void TurnOffAndOnAssetHidesAndShowsThatObjectOnly()
	{
		Send("TurnOffAsset", "Cube1");
		Assert.False(Find("Cube1").renderer.enabled);
		Assert.True(Find("Cube2").renderer.enabled);
		Send("TurnOnAsset", "Cube1");
		Assert.True(Find("Cube1").renderer.enabled);
	}

	[Fact]
	public void StaticFPSSettingTakesEffectAtRest()
	{
		Send("SetSimulateCamOffset", "LEFT");
		Send("SetStaticFPS", "10");
		Frames(60);
		Assert.Equal((10, 0f), Rate);
		Send("SetStaticFPS", "20");
		Send("SetSimulateCamOffset", "LEFT");
		Assert.Equal((25, 1f), Rate);
	}

	[Fact]
	public void PowerSaverTrueRestsOnlyAtRestAndFalseRunsDynamic()
	{
		Send("TurnPowerSaverMode", "true");
		Assert.Equal((25, 1f), Rate);
		Send("TurnPowerSaverMode", "false");
		Frames(60);
		Assert.Equal((25, 1f), Rate);
		Send("TurnPowerSaverMode", "true");
		Assert.Equal((5, 0f), Rate);
	}

	[Fact]
	public void SwitchThemeReplacesThatSlotsThemeOnly()
	{
		Send("SwitchTheme1", "Desert");
		Send("SwitchTheme8", "Sea");
		// Forest(Clone) is gone and the new clones come last, because each new GameObject is
		// appended to Player.scene.
		Assert.Equal(new[] { "Sea(Clone)", "Sky(Clone)", "Desert(Clone)", "Sea(Clone)" }, Themes);
	}

	[Fact]
	public void AppTapPlaysTheTappedAnimation()
	{
		Send("PlayAnimationOnClick", "320,480");
		Assert.True(Jumping);
	}

	[Fact]
	public void HideCubesShowsOnYesAndHidesOnAnythingElse()
	{
		Send("HideCubesWitTag", "no");
		Assert.All(GameObject.FindGameObjectsWithTag("CubeTag"), cube => Assert.False(cube.renderer.enabled));
		Send("HideCubesWitTag", "yes");
		Assert.All(GameObject.FindGameObjectsWithTag("CubeTag"), cube => Assert.True(cube.renderer.enabled));
	}

	[Fact]
	public void TouchReadOutFlipsToBottomLeftOrigin()
	{
		Send("SendTouchXY", "10,20");
		// The stub's screen is 960 high, so y 20 becomes 960 - 20 = 940.
		Assert.Equal("(10,940)", Find("TouchText").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void RotateSpinsAboutTheVerticalUntilSwitchedOff()
	{
		Frames(4);
		Assert.Equal(-MathF.Sin(MathF.PI / 18), Forward("Windmill").X, 3);
		Send("SetRotation", false, "Windmill");
		Frames(4);
		// Seeing the same heading again shows that the four frames after SetRotation false turned
		// it no further.
		Assert.Equal(-MathF.Sin(MathF.PI / 18), Forward("Windmill").X, 3);
	}

	[Fact]
	public void SlerpToLookAtTurnsToFaceItsTarget()
	{
		Frames(60);
		// From (5, 0, 5) the bird at the origin lies along (-5, 0, -5), whose unit vector is
		// compared here.
		Assert.True(N.Vector3.Distance(Forward("Sunflower"), N.Vector3.Normalize(new N.Vector3(-1, 0, -1))) < 0.01f);
	}

	[Fact]
	public void FingerLiftOnTheTargetSetsTheAnimationForItsDuration()
	{
		// (320, 480) is the centre of the stub's 640 by 960 screen, so the ray runs straight along
		// the camera's forward axis.
		Tap(320, 480);
		Frames(4);
		Assert.True(Jumping);
		Frames(2);
		Assert.False(Jumping);
	}

	[Fact]
	public void FingerLiftThatMissesOrHitsAnotherLayerPlaysNothing()
	{
		Tap(0, 0);
		Assert.False(Jumping);
		// Layer 0 is bit 1, which the mask of 256 excludes.
		Find("Bird").layer = 0;
		Tap(320, 480);
		Assert.False(Jumping);
	}
}
