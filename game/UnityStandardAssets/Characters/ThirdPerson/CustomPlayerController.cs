/*
 * Reads one player's axes and jump, named by numplayer as in P1Jump, and each physics step hands a
 * camera-relative move to the ThirdPersonCharacter. Update latches a jump press in m_Jump so a
 * press between physics steps is not lost; FixedUpdate consumes and clears it.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;


namespace UnityStandardAssets.Characters.ThirdPerson
{
    [RequireComponent(typeof(ThirdPersonCharacter))]
    public class CustomPlayerController : MonoBehaviour
    {
        private ThirdPersonCharacter m_Character;
        private Transform m_Cam;
        private Vector3 m_CamForward;
        private Vector3 m_Move;
        private bool m_Jump;
        public string numplayer = "1";

        private void Start()
        {
           
            if (Camera.main != null)
            {
                m_Cam = Camera.main.transform;
            }
            else
            {
                Debug.LogWarning(
                    "Warning: no main camera found. Third person character needs a Camera tagged \"MainCamera\", for camera-relative controls.", gameObject);
               
            }
            m_Character = GetComponent<ThirdPersonCharacter>();
           
        }


        private void Update()
        {
            if (!m_Jump)
            {
                m_Jump = CrossPlatformInputManager.GetButtonDown("P"+numplayer+"Jump");
            }
        }


        private void FixedUpdate()
        {
          
            float h = CrossPlatformInputManager.GetAxis("P"+numplayer+"Horizontal");
            float v = CrossPlatformInputManager.GetAxis("P"+numplayer+"Vertical");
            // Crouch is read from the C key for every instance, not per player.
            bool crouch = Input.GetKey(KeyCode.C);
            if (m_Cam != null)
            {
                // Flattening the camera forward onto the ground plane before normalizing keeps a
                // tilted camera from slowing or lifting the move.
                m_CamForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized;
                m_Move = v * m_CamForward + h * m_Cam.right;
            }
            else
            {
                
                m_Move = v * Vector3.forward + h * Vector3.right;
            }
            if (Input.GetKey(KeyCode.LeftShift))
            {
                // Holding left shift halves the move, e.g. full forward input of length 1 becomes
                // 0.5.
                m_Move *= 0.5f;
            }
           
            m_Character.Move(m_Move, crouch, m_Jump);
            m_Jump = false;
            
        }
        
    }

}
