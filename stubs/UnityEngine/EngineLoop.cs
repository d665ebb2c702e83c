// Stands in for Unity's engine: the player loop (frames, life cycle, Invoke timers, coroutines, end of frame) and its driver API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	// What the player and tests call to run the game
	public static class EngineLoop
	{
		public const float FrameTime = 1f / 60f;

		// One frame: Start, FixedUpdate and physics, Update, due Invokes, coroutines, then the end of frame
		public static void Frame ()
		{
			Scene.InFrame = true;
			Scene.FrameCount++;
			Input.BeginFrame ();
			// Every frame advances game time by a fixed 1/60 s times timeScale, unlike Unity,
			// where deltaTime follows the measured real frame time.
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			try {
				foreach (MonoBehaviour mb in Scene.Behaviours.ToArray ()) {
					if (!mb.Started && Scene.Runs (mb)) {
						mb.Started = true;
						Scene.Call (mb, "Start");
					}
				}
				if (Time.timeScale > 0) {
					// FixedUpdate runs exactly once a frame with the frame's own deltaTime, unlike
					// Unity, which steps physics on its own fixed timestep and may run FixedUpdate
					// zero or several times in one frame.
					foreach (MonoBehaviour mb in Scene.Behaviours.ToArray ())
						if (mb.Started && Scene.Runs (mb))
							Scene.Call (mb, "FixedUpdate");
					foreach (GameObject go in Scene.All.ToArray ())
						if (!go.Destroyed && go.activeInHierarchy)
							go.GetComponent<Rigidbody2D> ()?.Step (Time.deltaTime);
				}
				// No LateUpdate follows Update here, unlike Unity, which calls LateUpdate on every
				// running script after all Updates.
				foreach (MonoBehaviour mb in Scene.Behaviours.ToArray ())
					if (mb.Started && Scene.Runs (mb))
						Scene.Call (mb, "Update");
				Scene.RunInvokes ();
				Scene.RunRoutines ();
				Scene.EndOfFrame ();
			} finally {
				Input.EndFrame ();
				Scene.InFrame = false;
			}
		}

		public static void Run (float seconds)
		{
			int frames = (int)Math.Round (seconds * 60);
			for (int i = 0; i < frames; i++)
				Frame ();
		}

		// For tests: forgets every object, timer and coroutine without callbacks
		public static void Reset ()
		{
			foreach (GameObject go in Scene.All.ToArray ())
				Scene.MarkDestroyed (go);
			Scene.All.Clear ();
			Scene.Behaviours.Clear ();
			Scene.Invokes.Clear ();
			Scene.Routines.Clear ();
			Scene.PendingDestroy.Clear ();
			Scene.PendingLoads.Clear ();
			Scene.InFrame = false;
			Time.timeScale = 1;
			Input.Clear ();
			AudioListener.pause = false;
			PlayerPrefs.Forget ();
			Application.loadedLevelName = "";
		}
	}

	// The engine's state: the objects of the scene, scripts in adding order, timers, coroutines
	internal static class Scene
	{
		internal class Timer
		{
			public MonoBehaviour Target;
			public string Method;
			public float Due;
			public long Order;
		}

		internal class Routine
		{
			public MonoBehaviour Owner;
			public IEnumerator Body;
			public int Frame;
		}

		internal static List<GameObject> All = new List<GameObject> ();
		internal static List<MonoBehaviour> Behaviours = new List<MonoBehaviour> ();
		internal static List<Timer> Invokes = new List<Timer> ();
		internal static List<Routine> Routines = new List<Routine> ();
		internal static List<Object> PendingDestroy = new List<Object> ();
		internal static List<KeyValuePair<string, bool>> PendingLoads = new List<KeyValuePair<string, bool>> ();
		internal static Dictionary<string, Action> Builders = new Dictionary<string, Action> ();
		internal static bool InFrame;
		internal static int FrameCount;
		internal static long Counter;

		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();

		internal static bool Runs (MonoBehaviour mb)
		{
			return !mb.Destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		// Calls a method by name (private ones too) with no argument or the one given; exceptions are logged like Unity
		internal static void Call (MonoBehaviour target, string name, object arg = null)
		{
			string key = target.GetType ().FullName + "." + name;
			if (!methods.TryGetValue (key, out MethodInfo m)) {
				for (Type t = target.GetType (); m == null && t != null; t = t.BaseType)
					foreach (MethodInfo candidate in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (candidate.Name == name && candidate.GetParameters ().Length <= 1)
							m = candidate;
				methods [key] = m;
			}
			if (m == null)
				return;
			ParameterInfo[] ps = m.GetParameters ();
			if (ps.Length == 1 && arg != null && !ps [0].ParameterType.IsInstanceOfType (arg))
				return;
			try {
				m.Invoke (target, ps.Length == 0 ? null : new object[] { arg });
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
			}
		}

		internal static void RunInvokes ()
		{
			while (true) {
				Timer next = null;
				foreach (Timer t in Invokes)
					if (t.Due <= Time.time && (next == null || t.Due < next.Due || (t.Due == next.Due && t.Order < next.Order)))
						next = t;
				if (next == null)
					return;
				Invokes.Remove (next);
				if (!next.Target.Destroyed)
					Call (next.Target, next.Method);
			}
		}

		// Runs a coroutine to its next yield; false when it has ended
		internal static bool Step (Routine r)
		{
			try {
				if (!r.Body.MoveNext ())
					return false;
			} catch (Exception e) {
				Debug.LogException (e);
				return false;
			}
			r.Frame = FrameCount;
			return true;
		}

		internal static void RunRoutines ()
		{
			foreach (Routine r in Routines.ToArray ()) {
				if (r.Owner.Destroyed)
					Routines.Remove (r);
				else if (r.Frame < FrameCount && !Step (r))
					Routines.Remove (r);
			}
		}

		internal static void EndOfFrame ()
		{
			FlushDestroys ();
			while (PendingLoads.Count > 0) {
				KeyValuePair<string, bool> load = PendingLoads [0];
				PendingLoads.RemoveAt (0);
				Load (load.Key, load.Value);
			}
			FlushDestroys ();
		}

		static void FlushDestroys ()
		{
			while (PendingDestroy.Count > 0) {
				Object o = PendingDestroy [0];
				PendingDestroy.RemoveAt (0);
				DestroyNow (o);
			}
		}

		internal static void RequestLoad (string name, bool additive)
		{
			KeyValuePair<string, bool> load = new KeyValuePair<string, bool> (name, additive);
			if (!InFrame)
				Load (name, additive);
			else if (PendingLoads.Count == 0 || !PendingLoads [PendingLoads.Count - 1].Equals (load))
				PendingLoads.Add (load);
		}

		// Destroys every object not kept with DontDestroyOnLoad (unless additive), then builds the scene
		static void Load (string name, bool additive)
		{
			if (!Builders.TryGetValue (name, out Action build)) {
				Debug.LogError ("Level '" + name + "' couldn't be loaded because it has not been registered");
				return;
			}
			Console.WriteLine ("[Scene] " + name + (additive ? " (additive)" : ""));
			if (!additive) {
				Application.loadedLevelName = name;
				List<GameObject> gone = All.FindAll (go => !Root (go).Persistent);
				foreach (GameObject go in gone)
					MarkDestroyed (go);
				foreach (GameObject go in gone)
					foreach (Component c in go.Components)
						if (c is MonoBehaviour mb)
							Call (mb, "OnDestroy");
				if (!InFrame)
					FlushDestroys ();
			}
			build ();
		}

		internal static GameObject Root (GameObject go)
		{
			while (!ReferenceEquals (go.transform.Parent, null))
				go = go.transform.Parent.gameObject;
			return go;
		}

		// A GameObject goes with its children; each script gets OnDestroy
		internal static void DestroyNow (Object o)
		{
			if (o.Destroyed)
				return;
			GameObject go = o as GameObject;
			if (go == null) {
				Component c = (Component)o;
				c.gameObject.Components.Remove (c);
				MarkDestroyed (c);
				if (c is MonoBehaviour single)
					Call (single, "OnDestroy");
				return;
			}
			Transform parent = go.transform.Parent;
			if (!ReferenceEquals (parent, null))
				parent.Children.Remove (go.transform);
			go.transform.Parent = null;
			List<MonoBehaviour> scripts = new List<MonoBehaviour> (go.GetComponentsInChildren<MonoBehaviour> ());
			MarkDestroyed (go);
			// Only OnDestroy is sent, unlike Unity, which also calls OnDisable on enabled scripts
			// before destroying them.
			foreach (MonoBehaviour mb in scripts)
				Call (mb, "OnDestroy");
		}

		internal static void MarkDestroyed (Object o)
		{
			o.Destroyed = true;
			if (o is GameObject go) {
				All.Remove (go);
				foreach (Component c in go.Components)
					MarkDestroyed (c);
				foreach (Transform child in go.transform.Children)
					MarkDestroyed (child.gameObject);
			} else if (o is MonoBehaviour mb) {
				Behaviours.Remove (mb);
				Invokes.RemoveAll (t => t.Target == mb);
				Routines.RemoveAll (r => r.Owner == mb);
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	// The scene an object is in: the loaded level's, or "DontDestroyOnLoad" for one kept across loads
	public record struct Scene (string name);

	public static class SceneManager
	{
		// The player registers a builder a scene; it makes the scene's GameObjects and components
		public static void Register (string name, System.Action build)
		{
			UnityEngine.Scene.Builders [name] = build;
		}
	}
}
