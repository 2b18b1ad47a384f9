// A stand-in for the Unity engine: objects, components, and the frame loop with its physics step.
// It holds only what the game's scripts and the start call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Copies the original's whole object, each component with its fields, into the scene and
		/// returns the copy's counterpart of the original.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
			copy.components.Clear();
			foreach (Component component in source.components)
			{
				Component clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				if (clone is MonoBehaviour behaviour) behaviour.started = false;
				copy.components.Add(clone);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return original == source ? copy : copy.components[source.components.IndexOf((Component)original)];
		}

		public static void Destroy(Object obj)
		{
			// Removes a GameObject from the scene list at once and does nothing for a Component;
			// Unity destroys at the end of the frame and removes a component passed to it.
			Engine.Objects.Remove(obj as GameObject);
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;

		/// <summary>A prefab is only there to be copied, so it stays out of the running scene.</summary>
		public GameObject(string name, bool prefab = false)
		{
			this.name = name;
			AddComponent<Transform>();
			if (!prefab) Engine.Objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Transform transform => GetComponent<Transform>();
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public AudioSource audio => GetComponent<AudioSource>();

		/// <summary>
		/// Only sets the flag; Unity also calls OnEnable or OnDisable.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

		public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Rigidbody2D rigidbody2D => gameObject.rigidbody2D;
		public Renderer renderer => gameObject.GetComponent<Renderer>();
		public AudioSource audio => gameObject.audio;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Component GetComponent(string type) => gameObject.GetComponent(type);
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;
		public Quaternion rotation;

		public Vector3 position
		{
			// Adds the parent's position alone; Unity also applies the parent's rotation and
			// scale.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
	}

	/// <summary>The engine's player loop: the scene's objects, and one frame at a time.</summary>
	public static class Engine
	{
		public static readonly List<GameObject> Objects = new List<GameObject>();
		public static readonly List<string> Labels = new List<string>();
		public static int Frame;
		static readonly HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

		/// <summary>Empties the scene, so that a new one can be built.</summary>
		public static void Reset()
		{
			Objects.Clear();
			Labels.Clear();
			touching.Clear();
			Frame = 0;
			Input.held.Clear();
			Input.before.Clear();
			Application.quitRequested = false;
		}

		/// <summary>One frame with these keys held: Start where due, Update, physics, then OnGUI.</summary>
		public static void Step(params KeyCode[] keys)
		{
			Input.before = Input.held;
			Input.held = new HashSet<KeyCode>(keys);
			Frame++;
			List<MonoBehaviour> behaviours = Active<MonoBehaviour>();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started && Live(b)))
			{
				behaviour.started = true;
				Call(behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in behaviours.Where(Live)) Call(behaviour, "Update");
			// Physics runs after Update and once per frame; Unity steps physics on a fixed
			// timestep before Update.
			Physics();
			Labels.Clear();
			foreach (MonoBehaviour behaviour in Active<MonoBehaviour>()) Call(behaviour, "OnGUI");
		}

		static List<T> Active<T>() where T : Component => Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

		static bool Live(Component component) => component.gameObject.activeInHierarchy && Objects.Contains(component.gameObject);

		static void Call(Component component, string method, params object[] args)
		{
			component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		static void Send(Component to, string method, object arg)
		{
			foreach (MonoBehaviour behaviour in to.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(behaviour, method, arg);
		}

		/// <summary>
		/// Moves bodies by their velocity, then tells both objects of each pair of boxes when they
		/// begin and stop overlapping, and pushes a solid body out of a solid collider with no body.
		/// </summary>
		static void Physics()
		{
			foreach (Rigidbody2D body in Active<Rigidbody2D>())
				body.transform.position += new Vector3(body.velocity.x * Time.deltaTime, body.velocity.y * Time.deltaTime, 0);
			List<BoxCollider2D> boxes = Active<BoxCollider2D>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
				{
					BoxCollider2D a = boxes[i], b = boxes[j];
					if ((a.rigidbody2D == null && b.rigidbody2D == null) || !Live(a) || !Live(b)) continue;
					Vector2 depth = Depth(a, b);
					if (depth.x > 0 && depth.y > 0)
					{
						if (touching.Add((a, b)))
						{
							// Sent even when either box is a trigger, where Unity sends
							// OnTriggerEnter2D instead.
							Send(a, "OnCollisionEnter2D", new Collision2D { collider = b });
							Send(b, "OnCollisionEnter2D", new Collision2D { collider = a });
						}
						PushOut(a, b, depth);
						PushOut(b, a, depth);
					}
					else if (touching.Remove((a, b)))
					{
						// Sent for every pair that stops overlapping, where Unity sends
						// OnCollisionExit2D for non-trigger contacts.
						Send(a, "OnTriggerExit2D", b);
						Send(b, "OnTriggerExit2D", a);
					}
				}
		}

		static Vector2 Depth(BoxCollider2D a, BoxCollider2D b)
		{
			Vector3 apart = a.transform.position - b.transform.position, sa = a.transform.localScale, sb = b.transform.localScale;
			return new Vector2((a.size.x * sa.x + b.size.x * sb.x) / 2 - Math.Abs(apart.x), (a.size.y * sa.y + b.size.y * sb.y) / 2 - Math.Abs(apart.y));
		}

		static void PushOut(BoxCollider2D body, BoxCollider2D wall, Vector2 depth)
		{
			if (body.rigidbody2D == null || body.isTrigger || wall.rigidbody2D != null || wall.isTrigger) return;
			Vector3 apart = body.transform.position - wall.transform.position;
			body.transform.position += depth.x < depth.y ? new Vector3(Math.Sign(apart.x) * depth.x, 0, 0) : new Vector3(0, Math.Sign(apart.y) * depth.y, 0);
		}
	}
}
