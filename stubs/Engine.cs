// Stand-in for the Unity engine: its frame loop and levels, time, input buttons, random numbers, vectors and log.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public static class Engine {
		public class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public int frame;
			public float until;
		}

		// Each level builds its objects when it is loaded; what it returns is the running scene.
		public static Dictionary<string, Func<GameObject[]>> levels = new Dictionary<string, Func<GameObject[]>>();
		public static List<GameObject> scene = new List<GameObject>();
		public static List<Object> destroyed = new List<Object>();
		public static string pendingLevel;
		static List<Routine> routines = new List<Routine>();
		static HashSet<Component> started = new HashSet<Component>();
		const float fixedStep = 0.02f;
		static float fixedTime;
		static int frameCount;

		// One frame of the running level, in Unity's order.
		public static void Frame(float deltaTime) {
			Time.time += deltaTime;
			frameCount++;
			foreach (var script in Scripts()) {
				if (started.Add(script))
					Send(script, "Start");
			}
			for (; fixedTime + fixedStep <= Time.time; fixedTime += fixedStep)
				SendAll("FixedUpdate");
			SendAll("Update");
			foreach (var routine in routines.ToArray()) {
				if (!scene.Contains(routine.owner.gameObject))
					routines.Remove(routine);
				else if (frameCount >= routine.frame && Time.time >= routine.until)
					Resume(routine);
			}
			GUI.drawn.Clear();
			SendAll("OnGUI");
			GUI.click = null;
			foreach (var obj in destroyed)
				scene.Remove(obj as GameObject);
			destroyed.Clear();
			if (pendingLevel != null) {
				scene = new List<GameObject>(levels[pendingLevel]());
				routines.Clear();
				started.Clear();
				pendingLevel = null;
			}
		}

		// Runs a coroutine up to its next yield, and keeps it until it ends.
		public static void Resume(Routine routine) {
			routines.Remove(routine);
			if (!routine.steps.MoveNext())
				return;
			var wait = routine.steps.Current as WaitForSeconds;
			routine.until = wait == null ? 0 : Time.time + wait.seconds;
			routine.frame = frameCount + 1;
			routines.Add(routine);
		}

		static List<MonoBehaviour> Scripts() {
			var scripts = new List<MonoBehaviour>();
			foreach (var obj in scene)
				foreach (var component in obj.components)
					if (component is MonoBehaviour)
						scripts.Add((MonoBehaviour)component);
			return scripts;
		}

		static void SendAll(string message) {
			foreach (var script in Scripts())
				Send(script, message);
		}

		static void Send(MonoBehaviour script, string message) {
			// GetMethod given only types finds only public methods, so a private Start, Update or
			// OnGUI is never called here, unlike Unity, which calls these messages whatever their
			// access.
			var method = script.GetType().GetMethod(message, Type.EmptyTypes);
			if (method != null)
				method.Invoke(script, null);
		}
	}

	public static class Application {
		public static void LoadLevel(string name) {
			Engine.pendingLevel = name;
		}
	}

	public static class Time {
		public static float time;
	}

	public static class Input {
		public static HashSet<string> held = new HashSet<string>();

		/// <summary>
		/// In this stub, any name not held gives false, unlike Unity, which throws for a button not
		/// set up in its input settings.
		/// </summary>
		public static bool GetButton(string buttonName) {
			return held.Contains(buttonName);
		}
	}

	public static class Screen {
		/// <summary>
		/// These sizes are fixed, unlike Unity, where they give the current window.
		/// </summary>
		public static int width = 1024;
		public static int height = 768;
	}

	public static class Debug {
		public static void Log(object message) {
			Console.Error.WriteLine(message);
		}
	}

	public static class Random {
		static System.Random generator = new System.Random();

		public static float value {
			get { return (float)generator.NextDouble(); }
		}

		public static int Range(int min, int max) {
			return generator.Next(min, max);
		}
	}

	public static class Mathf {
		public static float Round(float f) {
			return (float)Math.Round(f);
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 zero = new Vector3(0, 0, 0);

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static float Distance(Vector3 a, Vector3 b) {
			return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
		}
	}
}
