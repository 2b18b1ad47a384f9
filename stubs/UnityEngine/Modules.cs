// A stand-in for the Unity engine: physics, rendering, sound, input, time, screen and GUI parts.
// It holds only what the game's scripts and the start call.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component { public Vector2 velocity; }

	public class Collider2D : Component { public bool isTrigger; }

	public class BoxCollider2D : Collider2D { public Vector2 size = new Vector2(1, 1); }

	public class Collision2D { public Collider2D collider; }

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
		public Bounds bounds => new Bounds(transform.position, new Vector3(sprite.bounds.size.x * transform.localScale.x, sprite.bounds.size.y * transform.localScale.y, 0));
	}

	public class Sprite : Object
	{
		public Bounds bounds;

		/// <summary>Its pivot is its centre.</summary>
		public Sprite(string name, float width, float height)
		{
			this.name = name;
			bounds = new Bounds(new Vector3(0, 0, 0), new Vector3(width, height, 0));
		}
	}

	public static class Resources
	{
		/// <summary>A Sprite for each PNG in Resources/folder beside the program, 100 pixels a unit.</summary>
		public static T[] LoadAll<T>(string folder) where T : Object
		{
			return Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", folder)).OrderBy(f => f).Select(f =>
			{
				byte[] png = File.ReadAllBytes(f);
				return new Sprite(Path.GetFileNameWithoutExtension(f), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)) / 100f,
					BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)) / 100f);
			}).Cast<T>().ToArray();
		}
	}

	public class Camera : Component
	{
		public float orthographicSize = 5;

		/// <summary>An orthographic view: orthographicSize is half its height in world units.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 point)
		{
			float height = orthographicSize * 2, width = height * Screen.width / Screen.height;
			return transform.position + new Vector3((point.x / Screen.width - 0.5f) * width, (point.y / Screen.height - 0.5f) * height, point.z);
		}
	}

	public class AudioSource : Component
	{
		public void Play() { Console.WriteLine("sound: " + gameObject.name); }
	}

	public enum KeyCode { None, Escape, Return, Space, LeftArrow, RightArrow, Q }

	/// <summary>The keys held in this frame, against those held in the frame before.</summary>
	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && before.Contains(key);
	}

	public static class Time
	{
		public static float deltaTime => 1 / 60f;
	}

	public static class Random
	{
		static System.Random generator = new System.Random();
		public static void InitState(int seed) { generator = new System.Random(seed); }
		/// <summary>The int form excludes max; the float form includes it.</summary>
		public static int Range(int min, int max) => generator.Next(min, max);
		public static float Range(float min, float max) => min + (max - min) * generator.Next(0x1000001) / 0x1000000f;
	}

	public static class Screen
	{
		public static int width = 800, height = 600;
		public static bool showCursor = true;
	}

	public static class Application
	{
		public static bool quitRequested;
		public static void Quit() { quitRequested = true; }
	}

	public static class GUI
	{
		public static GUISkin skin;
		/// <summary>Records the text drawn in this frame.</summary>
		public static void Label(Rect position, string text) { Engine.Labels.Add(text); }
	}

	public class GUISkin : Object
	{
		public GUIStyle GetStyle(string styleName) => new GUIStyle();
	}

	public class GUIStyle
	{
		/// <summary>Ten pixels a character and twenty a line.</summary>
		public Vector2 CalcSize(GUIContent content)
		{
			string[] lines = content.text.Split('\n');
			return new Vector2(lines.Max(l => l.Length) * 10, lines.Length * 20);
		}
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}
}
