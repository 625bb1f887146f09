using UnityEngine;

public class componentCopy : MonoBehaviour {

}

namespace UnityStandardAssets.Copy._2D
{
    [RequireComponent(typeof(PlatformerCharacter2D))]
    public class Platformer2DUserControl : MonoBehaviour
    {
        private PlatformerCharacter2D m_Character;
        private bool m_Jump;


        private void Awake()
        {
            m_Character = GetComponent<PlatformerCharacter2D>();
        }


        private void Update()
        {
            // The jump press is latched here and only cleared after FixedUpdate uses it.
            // FixedUpdate can run zero or several times per frame, so a press read there could be
            // missed.
            if (!m_Jump)
            {
                // Read the jump input in Update so button presses aren't missed.
                m_Jump = CnControls.CnInputManager.GetButtonDown("Jump");
            }
        }


        private void FixedUpdate()
        {
            // Read the inputs.
            float h = CnControls.CnInputManager.GetAxis("Horizontal");
            // Pass all parameters to the character control script.
            m_Character.Move(h, m_Jump);
            // Cleared after one use so a single press gives exactly one jump.
            m_Jump = false;
        }
    }
}
