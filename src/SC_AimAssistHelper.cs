/*
 * Keeps a character's collider enabled only while the character can be targeted. Update disables
 * the collider while the owner is dead, is the local player, or is on the local player's team in
 * team modes. Otherwise it enables the collider and turns it to face the local player. Setup must
 * supply the owner first, and until then Update does nothing.
 */
using UnityEngine;

public class SC_AimAssistHelper : MonoBehaviour {

	Collider m_collider;
	Character m_owner;
	Transform m_transform;

	public void Setup(Character owner) {


		m_transform = transform;

		m_collider = GetComponent<Collider>();

		m_owner = owner;

	}


	void Update() {


		if (PlayerController.instance && m_owner) {

			// Stop being targeted when owner is dead

			if (m_owner.MyHp <= 0 || (GAME.instance.CurrentMode.TeamPlay && m_owner.MyTeam == PlayerController.instance.MyTeam)) {

				m_collider.enabled = false;

			} else if (PlayerController.instance == m_owner) {
				
				m_collider.enabled = false;

			} else {

				m_collider.enabled = true;

				Vector3 here = PlayerController.instance.MyTransform.position;

				// Matching the height keeps LookAt a pure turn about the vertical axis.
				here.y = m_transform.position.y;

				m_transform.LookAt(here);

			}



		}



	}

}
