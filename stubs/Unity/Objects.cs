// A stand-in for the Unity engine's objects, components and transforms, not the engine: only the
// members the game's scripts and the example host call. As in the engine, a destroyed object
// equals null and is false as a bool, so this file uses "is null" where it means the reference.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Object
	{
		public string name;
		internal bool destroyed;

		static readonly List<Object> pendingDestroys = new List<Object>();

		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

		public static bool operator ==(Object a, Object b) => a && b ? ReferenceEquals(a, b) : !a && !b;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other && this == other;
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		/// <summary>Copies a GameObject with its children and components; the copy starts on its next frame.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject is accepted as original here, and a component throws
			// InvalidCastException, while Unity copies the component's whole GameObject and
			// returns the copied component.
			GameObject copy = ((GameObject)original).Copy(null);
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			return copy;
		}

		/// <summary>Removes a GameObject with its children, or one component, at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			pendingDestroys.Add(obj);
		}

		internal static void DestroyPending()
		{
			foreach (Object obj in pendingDestroys)
			{
				if (obj is GameObject gameObject)
				{
					gameObject.DestroyNow();
				}
				else if (obj is Component component)
				{
					component.destroyed = true;
					component.gameObject.components.Remove(component);
				}
			}

			pendingDestroys.Clear();
			GameObject.all.RemoveAll(g => g.destroyed);
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			all.Add(this);
		}

		public bool activeSelf => active;

		/// <summary>Live while it and all its parents are active and it is not destroyed.</summary>
		internal bool live => !destroyed && active && (transform.parent is null || transform.parent.gameObject.live);

		public void SetActive(bool value)
		{
			// Only the flag changes here and no OnEnable or OnDisable runs, unlike Unity, which
			// calls them on the object's scripts.
			active = value;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			// No Awake or OnEnable is called here, unlike Unity's AddComponent, which runs them
			// before returning.
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		/// <summary>
		/// This stub matches whole names only, unlike Unity, which walks a name containing slashes
		/// as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => all.FirstOrDefault(g => g.live && g.name == name);

		/// <summary>
		/// An undefined tag gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(g => g.live && g.tag == tag);

		internal GameObject Copy(Transform parent)
		{
			var copy = new GameObject(name) { tag = tag, layer = layer, active = active };
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			copy.transform.Attach(parent);
			copy.components.AddRange(components.Select(c => c.Clone(copy)));

			foreach (Transform child in transform.children)
			{
				child.gameObject.Copy(copy.transform);
			}

			return copy;
		}

		internal void DestroyNow()
		{
			destroyed = transform.destroyed = true;
			components.ForEach(c => c.destroyed = true);

			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.DestroyNow();
			}

			transform.Attach(null);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		internal virtual Component Clone(GameObject owner)
		{
			var copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public bool useGUILayout = true;

		internal bool running => enabled && !destroyed && gameObject.live;

		internal override Component Clone(GameObject owner)
		{
			var copy = (MonoBehaviour)base.Clone(owner);
			copy.started = false;
			return copy;
		}

		/// <summary>Runs the routine to its first yield at once, then once a frame after Update.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				Application.coroutines.Add((this, routine));
			}
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting the parent keeps the world pose.</summary>
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				// World position and rotation are kept but localScale is left as it was, while
				// Unity also keeps the world scale.
				Attach(value);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		internal void Attach(Transform value)
		{
			parentTransform?.children.Remove(this);
			parentTransform = value;
			parentTransform?.children.Add(this);
		}

		public Vector3 position
		{
			get => parent is null ? localPosition : parent.TransformPoint(localPosition);
			set => localPosition = parent is null ? value : parent.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parent is null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value);
		}

		public Vector3 localEulerAngles
		{
			get => localRotation.eulerAngles;
			set => localRotation = Quaternion.Euler(value);
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		internal Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(LossyScale(), point);

		internal Vector3 InverseTransformPoint(Vector3 point) => InverseTransformDirection(point - position);

		/// <summary>A world offset in this transform's local units, scale included.</summary>
		internal Vector3 InverseTransformDirection(Vector3 direction)
		{
			Vector3 local = Quaternion.Inverse(rotation) * direction, scale = LossyScale();
			return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
		}

		Vector3 LossyScale() => parent is null ? localScale : Vector3.Scale(parent.LossyScale(), localScale);

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.World ? translation : rotation * translation;
		}

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.World)
			{
				rotation = Quaternion.Euler(eulers) * rotation;
			}
			else
			{
				localRotation = localRotation * Quaternion.Euler(eulers);
			}
		}

		public void LookAt(Vector3 worldPosition)
		{
			rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
		}

		/// <summary>A direct child by name, or null.</summary>
		public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
	}
}
