// Stand-in for the Standard Assets ThirdPersonCharacter: walks the body along the move vector,
// jumps when it stands on the ground and doesn't crouch, and shows crouching on its Animator.
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class ThirdPersonCharacter : MonoBehaviour
    {
        public float m_WalkSpeed = 2f;
        public float m_JumpPower = 6f;
        public float m_GroundCheckDistance = 0.2f;

        public void Move(Vector3 move, bool crouch, bool jump)
        {
            var body = GetComponent<Rigidbody>();
            RaycastHit hit;
            bool grounded = Physics.Raycast(new Ray(transform.position + Vector3.up * 0.1f, -Vector3.up), out hit, m_GroundCheckDistance, ~0);
            Vector3 velocity = move * m_WalkSpeed;
            velocity.y = grounded && jump && !crouch ? m_JumpPower : body.velocity.y;
            body.velocity = velocity;
            GetComponent<Animator>().SetBool("Crouch", crouch);
        }
    }
}
