// Stand-in for the Unity engine: objects, their components and copies, scripts and their coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		public string name;

		public static Object Instantiate(Object original) {
			var source = (GameObject)original;
			// The copy keeps the source's name, unlike Unity, which appends (Clone), and the tests
			// find the target figure by that name.
			var copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.components.Clear();
			foreach (var component in source.components) {
				var part = (Component)component.MemberwiseClone();
				part.gameObject = copy;
				copy.components.Add(part);
			}
			Engine.scene.Add(copy);
			return copy;
		}

		public static void Destroy(Object obj) {
			Engine.destroyed.Add(obj);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			AddComponent(typeof(Transform));
		}

		public virtual Transform transform {
			get { return (Transform)components[0]; }
		}

		public virtual Component AddComponent(Type componentType) {
			var component = (Component)Activator.CreateInstance(componentType);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public virtual Component GetComponent(Type type) {
			return components.Find(type.IsInstanceOfType);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			// An undefined tag gives an empty array here, unlike Unity, which throws.
			return Engine.scene.FindAll(o => o.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public virtual Transform transform {
			get { return gameObject.transform; }
		}
	}

	public class MonoBehaviour : Component {
		public virtual void StartCoroutine(IEnumerator routine) {
			Engine.Resume(new Engine.Routine { owner = this, steps = routine });
		}
	}

	public class WaitForSeconds {
		public float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public System.Numerics.Quaternion rotation = System.Numerics.Quaternion.Identity;

		public virtual Vector3 forward {
			get {
				var f = System.Numerics.Vector3.Transform(System.Numerics.Vector3.UnitZ, rotation);
				return new Vector3(f.X, f.Y, f.Z);
			}
		}

		public virtual void Rotate(float xAngle, float yAngle, float zAngle) {
			var radians = (float)Math.PI / 180;
			rotation = rotation * System.Numerics.Quaternion.CreateFromYawPitchRoll(yAngle * radians, xAngle * radians, zAngle * radians);
		}
	}
}
