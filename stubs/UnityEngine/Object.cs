// Stands in for Unity's engine: the base Object (liveness, Instantiate with its copying, Destroy, finding objects).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool Destroyed;

		public virtual string name { get; set; }

		static bool Alive (Object o)
		{
			return !ReferenceEquals (o, null) && !o.Destroyed;
		}

		// Like Unity: false for null or destroyed, and a destroyed object == null
		public static implicit operator bool (Object o)
		{
			return Alive (o);
		}

		public static bool operator == (Object a, Object b)
		{
			if (ReferenceEquals (a, null))
				return !Alive (b);
			if (ReferenceEquals (b, null))
				return !Alive (a);
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals (object other)
		{
			return ReferenceEquals (this, other);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		public static T Instantiate<T> (T original) where T : Object
		{
			// Only a GameObject can be copied here: a component passed in throws
			// InvalidCastException, whereas Unity copies that component's whole object and returns
			// the matching component.
			GameObject source = (GameObject)(Object)original;
			return (T)(Object)Clone (source, source.transform.position);
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			// The rotation is ignored.
			return (T)(Object)Clone ((GameObject)(Object)original, position);
		}

		// At the end of the frame (at once outside a frame); OnDestroy is called, children go too
		public static void Destroy (Object obj)
		{
			if (!Alive (obj))
				return;
			if (Scene.InFrame)
				Scene.PendingDestroy.Add (obj);
			else
				Scene.DestroyNow (obj);
		}

		public static void DontDestroyOnLoad (Object target)
		{
			// Any object is marked, with no check that it is a root; Unity keeps only root objects
			// and warns for others.
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.Persistent = true;
		}

		// Active objects only; T may be GameObject or a component type
		public static T[] FindObjectsOfType<T> () where T : Object
		{
			List<T> found = new List<T> ();
			foreach (GameObject go in Scene.All) {
				if (go.Destroyed || !go.activeInHierarchy)
					continue;
				if (go is T t)
					found.Add (t);
				foreach (Component c in go.Components)
					if (c is T tc)
						found.Add (tc);
			}
			return found.ToArray ();
		}

		// Copies a GameObject with its children and components; references inside the copy point to the copies
		static GameObject Clone (GameObject source, Vector3 position)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			List<Component> originals = new List<Component> ();
			GameObject root = CloneTree (source, map, originals);
			foreach (Component c in originals)
				CopyFields (c, (Component)map [c], map);
			foreach (Component c in originals) {
				if (c is Transform t) {
					Transform copy = (Transform)map [c];
					copy.Children = new List<Transform> ();
					foreach (Transform child in t.Children)
						copy.Children.Add ((Transform)map [child]);
					copy.Parent = t == source.transform ? null : (Transform)map [t.Parent];
				}
			}
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position;
			List<MonoBehaviour> made = new List<MonoBehaviour> ();
			Register (root, made);
			foreach (MonoBehaviour mb in made)
				Scene.Call (mb, "Awake");
			return root;
		}

		static GameObject CloneTree (GameObject source, Dictionary<Object, Object> map, List<Component> originals)
		{
			GameObject go = new GameObject (source.name, false);
			go.tag = source.tag;
			go.activeSelf = source.activeSelf;
			map [source] = go;
			foreach (Component c in source.Components) {
				Component copy = (Component)Activator.CreateInstance (c.GetType (), true);
				map [c] = copy;
				originals.Add (c);
				go.Components.Add (copy);
			}
			foreach (Transform child in source.transform.Children)
				CloneTree (child.gameObject, map, originals);
			return go;
		}

		static void Register (GameObject go, List<MonoBehaviour> made)
		{
			Scene.All.Add (go);
			foreach (Component c in go.Components) {
				if (c is MonoBehaviour mb) {
					Scene.Behaviours.Add (mb);
					made.Add (mb);
				}
			}
			foreach (Transform child in go.transform.Children)
				Register (child.gameObject, made);
		}

		// Unity copies serialized fields: public or [SerializeField] ones of scripts, all of the engine's own but [NonSerialized]
		static void CopyFields (Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType (); t != typeof (object); t = t.BaseType) {
				bool engine = t.Namespace == "UnityEngine" || t.Namespace == "UnityEngine.UI";
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!f.IsNotSerialized && (engine || f.IsPublic || f.IsDefined (typeof (SerializeField), false)))
						f.SetValue (to, Remap (f.GetValue (from), map));
				}
			}
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue (o, out Object copy))
				return copy;
			// Listeners added with AddListener go with the copy; Unity serializes only listeners
			// set in the editor, so its copies lose those added at run time.
			if (value is Events.UnityEvent e)
				return e.Copy ();
			// Unity's copy refers to the same material asset; here each copy gets a new Material
			// holding only the name and color.
			if (value is Material m)
				return new Material { name = m.name, color = m.color };
			if (value is Array a) {
				Array b = (Array)a.Clone ();
				for (int i = 0; i < b.Length; i++)
					if (b.GetValue (i) is Object)
						b.SetValue (Remap (b.GetValue (i), map), i);
				return b;
			}
			// Anything else, such as a List or Dictionary, is shared by original and copy; Unity
			// gives the copy its own serialized lists and leaves unserializable fields at their
			// initial values.
			return value;
		}
	}
}
