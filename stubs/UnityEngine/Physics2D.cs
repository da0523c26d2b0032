// Stand-in for Unity's 2D physics and audio components (UnityEngine): trigger boxes, a body that
// falls and moves by its velocity, and audio sources that only keep their state.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;

		internal virtual Vector2 Size { get { return Vector2.one; } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override Vector2 Size { get { return size; } }
	}

	// A body of mass 1.
	public class Rigidbody2D : Component
	{
		public float gravityScale = 1f;
		public bool isKinematic;
		public Vector2 velocity;
		public float angularVelocity;

		public void AddForce(Vector2 force)
		{
			velocity += force * Time.fixedDeltaTime;
		}

		public void AddTorque(float torque)
		{
			angularVelocity += torque * Time.fixedDeltaTime;
		}
	}

	public class Collision2D
	{
		public Collider2D collider;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		// A one-shot source on a new object, removed at the end of the frame.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			var go = new GameObject("One shot audio");
			go.transform.position = position;
			var source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Destroy(go);
		}
	}
}
