// Stand-in for UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter (Unity Standard Assets):
// Move(move, crouch, jump) turns the character toward the move direction and walks it forward (through
// its Rigidbody's velocity, else its transform), hops on jump, and sets the Animator's Forward, Turn,
// Crouch, OnGround and Jump parameters. No root motion: the speed is a plain run speed.
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class ThirdPersonCharacter : MonoBehaviour
    {
        [SerializeField] float m_MovingTurnSpeed = 360;
        [SerializeField] float m_StationaryTurnSpeed = 180;
        [SerializeField] float m_JumpPower = 6f;
        [SerializeField] float m_MoveSpeedMultiplier = 1f;

        const float RunSpeed = 4f; // metres per second at full forward

        Rigidbody m_Rigidbody;
        Animator m_Animator;
        bool m_IsGrounded = true;
        bool m_Crouching;
        float m_GroundY;
        float m_VerticalSpeed;

        void Start()
        {
            m_Rigidbody = GetComponent<Rigidbody>();
            m_Animator = GetComponent<Animator>();
        }

        public void Move(Vector3 move, bool crouch, bool jump)
        {
            if (!m_Rigidbody) m_Rigidbody = GetComponent<Rigidbody>();
            if (!m_Animator) m_Animator = GetComponent<Animator>();
            float dt = Time.deltaTime;

            // The world move direction, seen from the character, on the ground plane.
            if (move.magnitude > 1f) move.Normalize();
            Vector3 local = transform.InverseTransformDirection(move);
            local.y = 0f;
            float turnAmount = Mathf.Atan2(local.x, local.z);
            float forwardAmount = local.z;

            float turnSpeed = Mathf.Lerp(m_StationaryTurnSpeed, m_MovingTurnSpeed, forwardAmount);
            transform.Rotate(0f, turnAmount * turnSpeed * dt, 0f);

            m_Crouching = crouch && m_IsGrounded;
            if (m_IsGrounded && jump && !m_Crouching)
            {
                m_IsGrounded = false;
                m_GroundY = transform.position.y;
                m_VerticalSpeed = m_JumpPower;
            }
            else if (!m_IsGrounded)
            {
                m_VerticalSpeed += Physics.gravity.y * dt;
                if (transform.position.y + m_VerticalSpeed * dt <= m_GroundY)
                {
                    Vector3 p = transform.position;
                    transform.position = new Vector3(p.x, m_GroundY, p.z);
                    m_VerticalSpeed = 0f;
                    m_IsGrounded = true;
                }
            }

            float speed = Mathf.Max(forwardAmount, 0f) * RunSpeed * m_MoveSpeedMultiplier * (m_Crouching ? 0.5f : 1f);
            Vector3 velocity = transform.forward * speed + Vector3.up * m_VerticalSpeed;
            if (m_Rigidbody && !m_Rigidbody.isKinematic)
                m_Rigidbody.velocity = velocity;
            else
                transform.position += velocity * dt;

            if (m_Animator)
            {
                m_Animator.SetFloat("Forward", forwardAmount, 0.1f, dt);
                m_Animator.SetFloat("Turn", turnAmount, 0.1f, dt);
                m_Animator.SetBool("Crouch", m_Crouching);
                m_Animator.SetBool("OnGround", m_IsGrounded);
                if (!m_IsGrounded)
                    m_Animator.SetFloat("Jump", m_VerticalSpeed);
            }
        }
    }
}
