/*
 * Every TimeDelayToReactivate seconds, after an equal first delay, turns the object off and on
 * again so its effects restart.
 */
using UnityEngine;

public class DemoReactivator : MonoBehaviour
{
	public float TimeDelayToReactivate = 3f;

	private void Start()
	{
		base.InvokeRepeating("Reactivate", this.TimeDelayToReactivate, this.TimeDelayToReactivate);
	}

	private void Reactivate()
	{
		base.gameObject.SetActive(false);
		base.gameObject.SetActive(true);
	}
}
