// Stands in for Unity's engine: GameObject (components, active state, tags, its scene, finding, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> Components = new List<Component> ();
		internal bool Persistent;
		internal bool Prefab;
		Transform tr;

		public string tag = "Untagged";

		public bool activeSelf { get; internal set; } = true;

		public GameObject () : this ("New Game Object")
		{
		}

		public GameObject (string name)
		{
			this.name = name;
			SetTransform (new Transform ());
			Scene.All.Add (this);
		}

		// For copies: no Transform yet, not in the scene yet
		internal GameObject (string name, bool unused)
		{
			this.name = name;
		}

		public Transform transform {
			get { return tr ?? (tr = (Transform)Components [0]); }
		}

		public GameObject gameObject {
			get { return this; }
		}

		public SceneManagement.Scene scene {
			get { return new SceneManagement.Scene (Scene.Root (this).Persistent ? "DontDestroyOnLoad" : Application.loadedLevelName); }
		}

		public bool activeInHierarchy {
			get { return activeSelf && (ReferenceEquals (transform.Parent, null) || transform.Parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			// Only the flag changes, unlike Unity, which also sends OnEnable or OnDisable to the
			// scripts and runs a pending Awake on first activation.
			activeSelf = value;
		}

		// Awake is called at once (not for prefabs); a UI component turns the Transform into a RectTransform
		public T AddComponent<T> () where T : Component
		{
			if (typeof (Transform).IsAssignableFrom (typeof (T))) {
				if (!(transform is T))
					SetTransform ((Transform)(Component)Activator.CreateInstance (typeof (T), true));
				return (T)(Component)transform;
			}
			T c = (T)Activator.CreateInstance (typeof (T), true);
			c.gameObject = this;
			if (c is EventSystems.UIBehaviour && !(transform is RectTransform))
				SetTransform (new RectTransform ());
			Components.Add (c);
			// Awake runs here even when the object is inactive, unlike Unity, which defers Awake
			// until the object becomes active.
			if (c is MonoBehaviour mb && !Prefab) {
				Scene.Behaviours.Add (mb);
				Scene.Call (mb, "Awake");
			}
			return c;
		}

		void SetTransform (Transform t)
		{
			Transform old = tr;
			t.gameObject = this;
			tr = t;
			if (ReferenceEquals (old, null)) {
				Components.Insert (0, t);
				return;
			}
			t.localPosition = old.localPosition;
			t.localScale = old.localScale;
			t.Parent = old.Parent;
			t.Children = old.Children;
			foreach (Transform child in t.Children)
				child.Parent = t;
			if (!ReferenceEquals (t.Parent, null))
				t.Parent.Children [t.Parent.Children.IndexOf (old)] = t;
			Components [0] = t;
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in Components)
				if (c is T t)
					return t;
			return default (T);
		}

		// Self first, then the children depth first (inactive ones included)
		public T GetComponentInChildren<T> ()
		{
			T found = GetComponent<T> ();
			if (found != null)
				return found;
			foreach (Transform child in transform.Children) {
				found = child.gameObject.GetComponentInChildren<T> ();
				if (found != null)
					return found;
			}
			return default (T);
		}

		public T[] GetComponentsInChildren<T> ()
		{
			List<T> list = new List<T> ();
			Collect (list);
			return list.ToArray ();
		}

		void Collect<T> (List<T> list)
		{
			foreach (Component c in Components)
				if (c is T t)
					list.Add (t);
			foreach (Transform child in transform.Children)
				child.gameObject.Collect (list);
		}

		// Calls the method of that name (private ones too) on every script of this object
		public void SendMessage (string methodName, object value = null)
		{
			foreach (Component c in Components.ToArray ())
				if (c is MonoBehaviour mb)
					Scene.Call (mb, methodName, value);
		}

		// The first active object of that name
		public static GameObject Find (string name)
		{
			foreach (GameObject go in Scene.All)
				if (!go.Destroyed && go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Array.FindAll (FindObjectsOfType<GameObject> (), go => go.tag == tag);
		}
	}
}
