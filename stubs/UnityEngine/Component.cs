// Stands in for Unity's engine: Component, Behaviour and MonoBehaviour (Invoke, coroutines).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public string tag {
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public override string name {
			get { return ReferenceEquals (gameObject, null) ? base.name : gameObject.name; }
			set {
				if (ReferenceEquals (gameObject, null))
					base.name = value;
				else
					gameObject.name = value;
			}
		}

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		public T GetComponentInChildren<T> ()
		{
			return gameObject.GetComponentInChildren<T> ();
		}

		public T[] GetComponentsInChildren<T> ()
		{
			return gameObject.GetComponentsInChildren<T> ();
		}

		public void SendMessage (string methodName, object value = null)
		{
			gameObject.SendMessage (methodName, value);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	// A script. One made with `new` (no GameObject) works as a plain object.
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized]
		internal bool Started;

		// Calls the method of that name (private too) after `time` seconds of scaled game time
		public void Invoke (string methodName, float time)
		{
			Scene.Invokes.Add (new Scene.Timer { Target = this, Method = methodName, Due = Time.time + time, Order = Scene.Counter++ });
		}

		// Runs the enumerator to its first yield now; `yield return` of null or a WWW resumes next frame
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Scene.Routine r = new Scene.Routine { Owner = this, Body = routine };
			if (Scene.Step (r))
				Scene.Routines.Add (r);
			return new Coroutine ();
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
	}
}
