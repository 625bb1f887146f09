// Stand-in for Unity Standard Assets types src/ builds on (camera follower base, 2D platformer character).
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
	public abstract class AbstractTargetFollower : MonoBehaviour { }
}

// componentCopy.cs refers to it from inside UnityStandardAssets.Copy._2D, so it lives there.
namespace UnityStandardAssets.Copy._2D
{
	public class PlatformerCharacter2D : MonoBehaviour
	{
		public float MaxSpeed = 10f;
		public float JumpHeight = 0.5f;

		public void Move(float move, bool jump)
		{
			transform.position += new Vector3(move * MaxSpeed * Time.deltaTime, jump ? JumpHeight : 0, 0);
		}
	}
}
