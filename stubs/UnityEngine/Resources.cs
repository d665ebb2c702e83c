// Stands in for Unity's engine: Resources (the art is missing, so a load gives a blank placeholder prefab).
namespace UnityEngine
{
	public static class Resources
	{
		// A blank prefab named after the path's last segment
		public static Object Load (string path)
		{
			return MakePrefab (new GameObject (path.Substring (path.LastIndexOf ('/') + 1)));
		}

		// Driver API: makes a GameObject (and its children) a prefab asset: out of the scene, never found,
		// updated or destroyed by a load; components added to it later get no Awake. Instantiate copies it.
		public static GameObject MakePrefab (GameObject go)
		{
			go.Prefab = true;
			Scene.All.Remove (go);
			foreach (Component c in go.Components)
				if (c is MonoBehaviour mb)
					Scene.Behaviours.Remove (mb);
			foreach (Transform child in go.transform.Children)
				MakePrefab (child.gameObject);
			return go;
		}
	}
}
