// A plain stand-in for the Unity engine, the host: only the members that the scripts call, and Player, the
// host's side of the player loop. System.Numerics does the maths.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Gives an empty GameObject named with "(Clone)" and copies no components, unlike Unity,
		/// which clones the whole object.
		/// </summary>
		public static Object Instantiate(Object original) => new GameObject(original.name + "(Clone)");
		/// <summary>
		/// Removes the object at once; Unity destroys it after the current frame's updates.
		/// </summary>
		public static void Destroy(Object obj) => Player.scene.Remove(obj as GameObject);
		/// <summary>
		/// Tests only for a null reference; Unity also treats a destroyed object as false.
		/// </summary>
		public static implicit operator bool(Object exists) => exists != null;
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public int layer;
		public Transform transform = new Transform();

		public GameObject(string name)
		{
			this.name = name;
			Player.scene.Add(this);
		}

		public Renderer renderer => GetComponent<Renderer>();
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public static GameObject Find(string name) => Player.scene.Find(g => g.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Player.scene.FindAll(g => g.tag == tag).ToArray();

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		/// <summary>
		/// A method that no component has is skipped silently, whereas Unity logs an error when
		/// nothing receives the message.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
			{
				c.Call(methodName, value);
			}
		}
	}

	public class Component : Object
	{
		internal bool awake;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		// The method, public or private, with the value turned into its parameter's type.
		internal void Call(string methodName, object value = null)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			ParameterInfo[] parameters = method?.GetParameters();
			method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, parameters.Length == 0 ? null : new[] { Convert.ChangeType(value, parameters[0].ParameterType) }, null);
		}
	}

	public class MonoBehaviour : Component
	{
		internal static List<IEnumerator> routines = new List<IEnumerator>();

		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				routines.Add(routine);
			}
		}
	}

	public class Transform
	{
		public Vector3 position;
		public Quaternion rotation = N.Quaternion.Identity;

		// Degrees about its own axes: z, then x, then y.
		public void Rotate(Vector3 eulers) => rotation = N.Quaternion.Concatenate(N.Quaternion.CreateFromYawPitchRoll(eulers.y * MathF.PI / 180, eulers.x * MathF.PI / 180, eulers.z * MathF.PI / 180), rotation);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Animator : Component
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.GetValueOrDefault(name);
	}

	// A sphere around its object.
	public class Collider : Component
	{
		public float radius = 0.5f;
	}

	public class Camera : Component
	{
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>();

		// A pinhole, 60 degrees high.
		public Ray ScreenPointToRay(Vector3 position)
		{
			float perPixel = 2 * MathF.Tan(MathF.PI / 6) / Screen.height;
			N.Vector3 direction = new N.Vector3((position.x - Screen.width / 2f) * perPixel, (position.y - Screen.height / 2f) * perPixel, 1);
			return new Ray { origin = transform.position, direction = N.Vector3.Normalize(N.Vector3.Transform(direction, transform.rotation)) };
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) => mask.value;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = default;
			foreach (Collider c in Player.scene.SelectMany(g => g.components).OfType<Collider>())
			{
				N.Vector3 toCentre = c.transform.position - ray.origin;
				float along = N.Vector3.Dot(toCentre, ray.direction);
				float distance = along - MathF.Sqrt(c.radius * c.radius - (toCentre.LengthSquared() - along * along)); // NaN on a miss
				if ((layerMask >> c.gameObject.layer & 1) == 1 && along > 0 && distance <= maxDistance)
				{
					maxDistance = distance;
					hit.collider = c;
				}
			}
			return hit.collider != null;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

		public static Vector3 down => new Vector3(0, -1, 0);
		public Vector3 normalized => N.Vector3.Normalize(this);
		public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a, b);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => N.Vector3.Lerp(a, b, Math.Clamp(t, 0, 1));
		public static Vector3 operator -(Vector3 a, Vector3 b) => N.Vector3.Subtract(a, b);
		public static Vector3 operator *(Vector3 a, float d) => N.Vector3.Multiply(a, d);
		public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
		public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
	}

	public struct Quaternion
	{
		N.Quaternion value;

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => N.Quaternion.Slerp(a, b, Math.Clamp(t, 0, 1));
		public static Quaternion LookRotation(Vector3 forward) => N.Quaternion.CreateFromRotationMatrix(N.Matrix4x4.CreateWorld(N.Vector3.Zero, -(N.Vector3)forward, N.Vector3.UnitY));
		public static implicit operator N.Quaternion(Quaternion q) => q.value;
		public static implicit operator Quaternion(N.Quaternion q) => new Quaternion { value = q };
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 640, height = 960;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		internal static bool lifted;

		public static bool GetMouseButtonUp(int button) => lifted && button == 0;
	}

	public class WaitForSeconds
	{
		internal float until;

		public WaitForSeconds(float seconds) => until = Time.time + seconds;
	}

	public static class Resources
	{
		public static Object Load(string path, Type type)
		{
			if (!File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab")))
			{
				return null;
			}
			GameObject prefab = new GameObject(path);
			Player.scene.Remove(prefab);
			return prefab;
		}

		/// <summary>
		/// Does nothing here, while Unity frees assets that nothing references.
		/// </summary>
		public static void UnloadUnusedAssets()
		{
		}
	}

	public static class Player
	{
		public static List<GameObject> scene = new List<GameObject>();

		public static void Frame()
		{
			Component[] all = scene.SelectMany(g => g.components).ToArray();
			foreach (Component c in all.Where(c => !c.awake))
			{
				c.awake = true;
				c.Call("Awake");
			}
			// A fixed step in place of Unity's measured frame time: timeScale over
			// targetFrameRate, or over 30 when none is set, so 5 fps gives 0.2 s a frame and a
			// timeScale of 0 stops Time.time.
			Time.deltaTime = Time.timeScale / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
			Time.time += Time.deltaTime;
			foreach (Component c in all)
			{
				c.Call("Update");
			}
			foreach (IEnumerator r in MonoBehaviour.routines.ToArray())
			{
				if (!(r.Current is WaitForSeconds wait && wait.until > Time.time) && !r.MoveNext())
				{
					MonoBehaviour.routines.Remove(r);
				}
			}
			foreach (Component c in all)
			{
				c.Call("LateUpdate");
			}
			Input.lifted = false;
		}

		public static void Lift(Vector3 position)
		{
			Input.mousePosition = position;
			Input.lifted = true;
		}

		public static void Reset()
		{
			scene.Clear();
			MonoBehaviour.routines.Clear();
			Application.targetFrameRate = -1;
			Time.deltaTime = Time.time = 0;
			Time.timeScale = 1;
			Input.lifted = false;
		}
	}
}
