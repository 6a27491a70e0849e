// Stand-in for the Unity engine's scene objects (Object, GameObject, Component, MonoBehaviour, Transform): only what the scripts and the example use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;

		// Clones a GameObject tree with new components of the same types, placed at position and rotation.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// The original must be a GameObject here, while Unity takes any Object; the clone gets
			// new components with default fields, while Unity copies their field values.
			GameObject clone = Clone((GameObject)original, null);
			clone.name += "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		static GameObject Clone(GameObject original, Transform parent) {
			GameObject clone = new GameObject(original.name);
			clone.tag = original.tag;
			clone.SetActive(original.activeSelf);
			foreach (Component c in original.components.Where(c => !(c is Transform)))
				clone.AddComponent(c.GetType());
			clone.transform.parent = parent;
			clone.transform.localPosition = original.transform.localPosition;
			clone.transform.localRotation = original.transform.localRotation;
			clone.transform.localScale = original.transform.localScale;
			foreach (Transform child in original.transform)
				Clone(child.gameObject, clone.transform);
			return clone;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name) {
			this.name = name;
			AddComponent(typeof(Transform));
			Player.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Sets only the flag, while Unity also runs OnEnable or OnDisable.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		public Component AddComponent(Type type) {
			// Calls no Awake or OnEnable, which Unity runs at once on an active object.
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T GetComponentInChildren<T>() {
			// Searches inactive children too, while Unity's default skips inactive objects.
			T found = GetComponent<T>();
			foreach (Transform child in transform)
				if (found == null) found = child.gameObject.GetComponentInChildren<T>();
			return found;
		}

		// Calls the method of that name on each script of this object, with value when it takes one.
		public void SendMessage(string methodName, object value = null) {
			// Does nothing when no component has the method, while Unity's default logs an error.
			foreach (Component c in components.ToArray()) Player.Call(c, methodName, value);
		}

		public static GameObject Find(string name) {
			return Player.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Camera camera { get { return gameObject.camera; } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour {
		internal bool started;
		public void StartCoroutine(IEnumerator routine) { Player.StartCoroutine(routine); }
	}

	public class Transform : Component, IEnumerable {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();

		public IEnumerator GetEnumerator() { return children.GetEnumerator(); }

		// Setting the parent keeps the world pose.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
				localScale = value == null ? s : new Vector3(s.x / value.lossyScale.x, s.y / value.lossyScale.y, s.z / value.lossyScale.z);
			}
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 TransformPoint(Vector3 p) {
			p = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentTransform == null ? p : parentTransform.TransformPoint(p);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			if (parentTransform != null) p = parentTransform.InverseTransformPoint(p);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		// Both move and turn in the object's own space.
		public void Translate(float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
	}
}
