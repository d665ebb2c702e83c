// Stands in for Unity's engine: 2D physics (Rigidbody2D motion under gravity and forces; no collision detection, the player reports touches).
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float angularDrag = 0.05f;
		public float gravityScale = 1;
		public float mass = 1;
		Vector2 force;
		float torque;

		// Applied at the next fixed step
		public void AddForce (Vector2 force)
		{
			this.force = this.force + force;
		}

		public void AddTorque (float torque)
		{
			this.torque += torque;
		}

		// One fixed step: forces and gravity change the velocity, which moves the Transform
		internal void Step (float dt)
		{
			velocity = velocity + (force * (1 / mass) + new Vector2 (0, -9.81f * gravityScale)) * dt;
			angularVelocity = (angularVelocity + torque / mass * dt) / (1 + dt * angularDrag);
			force = Vector2.zero;
			torque = 0;
			transform.position = transform.position + (Vector3)(velocity * dt);
		}
	}

	public class Collider2D : Behaviour
	{
	}

	public class Collision2D
	{
		public GameObject gameObject;
		public Collider2D collider;
	}

	public static class Physics2D
	{
		// Driver API: a and b touch; each gets OnCollisionEnter2D and OnTriggerEnter2D about the other
		public static void Touch (GameObject a, GameObject b)
		{
			Tell (a, b);
			Tell (b, a);
		}

		static void Tell (GameObject to, GameObject about)
		{
			Collider2D collider = about.GetComponent<Collider2D> () ?? about.AddComponent<Collider2D> ();
			to.SendMessage ("OnCollisionEnter2D", new Collision2D { gameObject = about, collider = collider });
			to.SendMessage ("OnTriggerEnter2D", collider);
		}
	}
}
