// Stand-in for UnityEngine.AI: the NavMesh is the whole ground plane y = 0, and agents go straight to their destination.
namespace UnityEngine.AI
{
	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
	}

	public static class NavMesh
	{
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
			return Mathf.Abs(sourcePosition.y) <= maxDistance;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public bool updateRotation = true, isStopped;
		public Vector3 velocity { get; private set; }
		Vector3 m_Destination;
		bool m_HasDestination;

		public bool SetDestination(Vector3 target)
		{
			m_Destination = target;
			m_HasDestination = true;
			return true;
		}

		public void Stop() { isStopped = true; }

		// Called by the frame like a script's Update.
		void Update()
		{
			velocity = Vector3.zero;
			float dt = Time.deltaTime;
			if (!m_HasDestination || isStopped || dt <= 0) return;
			Vector3 from = transform.position, to = Vector3.MoveTowards(from, m_Destination, speed * dt);
			velocity = (to - from) / dt;
			transform.position = to;
			Vector3 flat = new Vector3(velocity.x, 0, velocity.z);
			if (updateRotation && flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat);
		}
	}
}
