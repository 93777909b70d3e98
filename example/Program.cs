// The host's part: the scene that the editor would have set up, then the app's messages from standard input.
using System;
using System.Linq;
using UnityEngine;
using N = System.Numerics;

public static class Home
{
	/// <summary>
	/// Player.Reset clears the scene and engine statics, so repeated builds start clean; the
	/// closing Player.Frame runs every component's Awake before any input arrives.
	/// </summary>
	public static void Build(int count = 3)
	{
		Player.Reset();
		GameObject bird = new GameObject("Bird") { layer = 8 };
		bird.AddComponent<Collider>().radius = 1;
		bird.AddComponent<Animator>();
		bird.AddComponent<Renderer>();
		// For the default count of 3, views sit at x = -10, 0 and 10 on z = -10, and each is then
		// turned toward the bird at the origin.
		Transform[] views = Enumerable.Range(0, count).Select(i => new GameObject("View" + i) { transform = { position = new Vector3(10 * i - 10, 0, -10) } }.transform).ToArray();
		foreach (Transform view in views)
		{
			view.rotation = Quaternion.LookRotation(bird.transform.position - view.position);
		}
		GameObject camera = new GameObject("Camera") { tag = "MainCamera", transform = { position = new Vector3(0, 0, -20) } };
		camera.AddComponent<Camera>();
		HomeSwitch home = camera.AddComponent<HomeSwitch>();
		home.defaultTheme = "Sea";
		home.defaultTheme1 = "Forest";
		home.defaultTheme2 = "Sky";
		home.offsetTransform = views;
		home.touchCoord = new GameObject("TouchText").AddComponent<TextMesh>();
		TouchDetector touch = camera.AddComponent<TouchDetector>();
		touch.animationName = "Jump";
		touch.animationDuration = 1;
		// The bird's layer 8 becomes bit 1 << 8 = 256, the only layer this mask lets
		// Physics.Raycast report.
		touch.targetLayer = new LayerMask { value = 1 << bird.layer };
		new GameObject("Cube1") { tag = "CubeTag" }.AddComponent<Renderer>();
		new GameObject("Cube2") { tag = "CubeTag" }.AddComponent<Renderer>();
		new GameObject("Windmill").AddComponent<Rotate>().isEnabled = true;
		SlerpToLookAt sunflower = new GameObject("Sunflower") { transform = { position = new Vector3(5, 0, 5) } }.AddComponent<SlerpToLookAt>();
		sunflower.Target = bird.transform;
		sunflower.RotationSpeed = 1;
		Player.Frame();
	}

	static void Main()
	{
		Build();
		Print();
		for (string line; (line = Console.ReadLine()) != null; Print())
		{
			// At most three parts, so everything after the method name stays one value, e.g.
			// "Camera SendTouchXY 10,20" gives the value "10,20".
			string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			try
			{
				if (words.Length == 3 && words[0] == "tap")
				{
					Player.Lift(new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0));
					// continue skips the frame loop but not Print, so the lift is first seen by
					// the next frame any later command runs, and Player.Frame then clears it.
					continue;
				}
				if (words.Length > 1 && words[0] != "frames")
				{
					(GameObject.Find(words[0]) ?? throw new ArgumentException("no object " + words[0])).SendMessage(words[1], words.ElementAtOrDefault(2));
				}
				// "frames n" runs n frames; a send, a lone word or an empty line runs one.
				for (int n = words.Length == 2 && words[0] == "frames" ? int.Parse(words[1]) : 1; n > 0; n--)
				{
					Player.Frame();
				}
			}
			catch (Exception e)
			{
				// A bad number, an unknown object or an exception thrown inside a sent method
				// prints its message, skips the frames and keeps reading lines.
				Console.WriteLine(e.Message);
			}
		}
	}

	static void Print()
	{
		Console.WriteLine($"fps {Application.targetFrameRate}, timeScale {Time.timeScale}, camera at {(N.Vector3)Camera.main.transform.position:F2}");
		// Objects named with "(Clone)", as Instantiate names them, count as themes; an object with
		// no Renderer yields null, not false, so it is never listed as hidden.
		Console.WriteLine($"themes: {Names(g => g.name.EndsWith("(Clone)"))}, hidden: {Names(g => g.renderer?.enabled == false)}");
		Console.WriteLine($"touch {GameObject.Find("TouchText").GetComponent<TextMesh>().text}, Bird Jump {GameObject.Find("Bird").GetComponent<Animator>().GetBool("Jump")}");
		Console.WriteLine($"Windmill faces {Forward("Windmill")}, Sunflower faces {Forward("Sunflower")}");
	}

	static string Names(Func<GameObject, bool> which) => string.Join(" ", Player.scene.Where(which).Select(g => g.name));
	static string Forward(string name) => N.Vector3.Transform(N.Vector3.UnitZ, GameObject.Find(name).transform.rotation).ToString("F2", null);
}
