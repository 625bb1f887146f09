/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{

	}


}
