// Stands in for Unity's engine: rendering types (Camera, Renderer, SpriteRenderer, Material, Sprite, Texture2D); nothing is drawn.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		/// <summary>
		/// A plain field shared as is, unlike Unity's material getter, which gives each renderer
		/// its own copy.
		/// </summary>
		public Material material = new Material ();
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class Texture2D : Object
	{
		public int width;
		public int height;

		public Texture2D (int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public Vector2 pivot;

		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture.name };
		}
	}
}
