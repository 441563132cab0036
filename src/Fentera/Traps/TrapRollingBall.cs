namespace Fentera.Traps
{
    using System;
    using UnityEngine;

    // This is a simple trap used to release a ball that rolls down a hill.  When the ball falls off
    // an edge, it falls for a few seconds, then the ball resets into its original position.
    [SelectionBase]
    public class TrapRollingBall : Triggerable
    {

        // Used for trigger management.
        [SerializeField] private bool m_triggerOnStart = true;

        // The ball transform that will be moved along the course.
        [SerializeField] public Transform m_ballTransform;

        // The ball's collider since it needs to be raycast against for falling off edges, etc.
        [SerializeField] public Collider m_collider;

        // The starting transform of the ball (on start, ball will be moved to this position).
        [SerializeField] public Transform m_ballStartTransform;

        // A reference transform to move an attach the ball to the ground, this way positions can be globalized and the ball will remain on the ground.
        [SerializeField] public Transform m_groundAttachPoint;

        // When complete, continue to trigger the trap again.
        [SerializeField] private bool m_loopWhenComplete = true;

        // True if the ball should start rolling on the ground, false if the ball should drop to the ground from a higher
        // start location.
        [SerializeField] public bool m_startOnGround = false;

        // The acceleration used to speed up the ball while it is in a rolling state.
        [SerializeField] public float m_acceleration = 2f;

        // The maximum speed that the ball can reach while in a rolling state.
        [SerializeField] public float m_maxSpeed = 10f;

        // The amount of time to wait in a falling after-death state before resetting the ball.
        [SerializeField] public float m_fallTimeBeforeRestart = 3f;

        /// <summary>
        /// A null or empty name skips that effect.
        /// </summary>
        [Header("Effects")]
        [SerializeField] string m_onStartEffect = null;
        [SerializeField] string m_onCompleteEffect = null;
        [SerializeField] string m_onBallHitGround = null;
        [SerializeField] string m_onBallFallOffEdge = null;


        /// <summary>
        /// m_isRolling marks a running cycle. m_isDropping covers the fall from the start point to
        /// the ground. m_isFallingOffEdge starts the restart timer.
        /// </summary>
        bool m_isRolling = false;
        bool m_isStopping = false;
        bool m_isFallingOffEdge = false;
        bool m_isDropping = false;

        Vector3 m_movementDirection = Vector3.forward;
        Vector3 m_currentVelocity;
        Vector3 m_groundPlanePosition;

        float m_ballRadius = 0.0f;
        float m_elapsedFallTime = 0.0f;

        Model Model { get { return this.GetModel(); } }

        EffectSet EffectSet { get { return this.GetEffectSet(); } }

        // Starts a rolling cycle, unless one is already running.
        public override void Trigger()
        {
            this.StartRolling();
        }

        // Use this to stop a trigger that is running on a loop, so it finishes its current cycle and then stops
        // running.
        public override void Disable()
        {
            m_isStopping = true;
        }


        // Called once when the scene starts, performs some initial setup, and raycasts down to find the ground plan.
        private void Start()
        {
            // Normalised first, then turned into world space by the rotation at Start only. Later
            // rotation changes are not picked up.
            this.m_movementDirection.Normalize();
            this.m_movementDirection = transform.rotation * this.m_movementDirection;

            if (m_collider != null && m_collider is SphereCollider)
            {
                // The radius is scaled by local x scale only. Example: radius 0.5 at x scale 2
                // gives 1. Other collider types, or none, leave the radius 0.
                this.m_ballRadius = ((SphereCollider)m_collider).radius * m_collider.transform.localScale.x;
            }
            else if (m_collider != null && m_collider is CapsuleCollider)
            {
                this.m_ballRadius = ((CapsuleCollider)m_collider).radius * m_collider.transform.localScale.x;
            }
            else if (m_collider != null && m_collider is BoxCollider)
            {
                this.m_ballRadius = ((BoxCollider)m_collider).size.x * 0.5f * m_collider.transform.localScale.x;
            }


            // Find the ground below.
            if (Physics.Raycast(m_ballStartTransform.position, -Vector3.up, out RaycastHit hit))
            {
                this.m_groundPlanePosition = hit.point;
            }

            if (m_startOnGround)
            {
                // Move ball to ground.
                Vector3 ballPosition = m_ballTransform.position;
                ballPosition.y = this.m_groundPlanePosition.y + m_ballRadius;
                m_ballTransform.position = ballPosition;
            }

            // If configured, trigger on start.
            if (m_triggerOnStart)
            {
                Trigger();
            }
        }


        // Here we just jumpstart the process of starting a roll by by setting certain internal flags that will then be
        // picked up during the update loop.
        private void StartRolling()
        {
            // Ignore this call if we are already doing a rolling cycle.
            if (m_isRolling)
            {
                // Trigger during a running cycle does nothing.
                return;
            }

            // Trigger start effect.
            if (string.IsNullOrEmpty(m_onStartEffect) == false)
            {
                this.EffectSet.Trigger(this.m_onStartEffect, this.Model, null, EffectController.EffectChannel.None);
            }

            // Cleared each cycle so a restart does not inherit the previous fall speed.
            m_currentVelocity = Vector3.zero;

            if (m_startOnGround)
            {
                m_isRolling = true;
                m_isFallingOffEdge = false;
                m_isDropping = false;

                Vector3 position = m_ballTransform.position;
                position = this.m_groundPlanePosition;
                // The net effect raises y by the radius once.
                position.y = position.y += m_ballRadius;
                m_ballTransform.position = position;


                // Trigger ball hit effect.
                if (string.IsNullOrEmpty(m_onBallHitGround) == false)
                {
                    this.EffectSet.Trigger(this.m_onBallHitGround, this.Model, null, EffectController.EffectChannel.None);
                }
            }
            else
            {

                // Move ball to start.
                m_ballTransform.position = m_ballStartTransform.position;

                m_isRolling = true;
                m_isFallingOffEdge = false;
                m_isDropping = true;
            }


            m_elapsedFallTime = 0.0f;
        }


        // Does the real work of actually moving the ball through its paces. This is a complex sequence of setting
        // internal flags etc that eventually get to a point where the ball has rolled to the end of a course and is
        // either left for a period of time before being reset, or is reset immediately.
        private void Update()
        {
            if (m_isRolling == false)
            {
                return;
            }


            // Don't do the following if we are falling/and or dying (off an edge, and currently dropping to the ground).
            if (!(m_isFallingOffEdge || m_isDropping))
            {
                // Increase ball speed.
                if (m_currentVelocity.magnitude < m_maxSpeed)
                {
                    // The cap is checked before adding, so speed can pass the maximum by one
                    // frame's increment.
                    m_currentVelocity += m_movementDirection * m_acceleration * Time.deltaTime;
                }


                // Check the ground for falling.
                if (Physics.Raycast(m_ballTransform.position, -Vector3.up, out RaycastHit hit) == false)
                {
                    // The ball is off the edge and should fall.
                    m_isFallingOffEdge = true;

                    // Trigger ball hit effect.
                    if (string.IsNullOrEmpty(m_onBallFallOffEdge) == false)
                    {
                        this.EffectSet.Trigger(this.m_onBallFallOffEdge, this.Model, null, EffectController.EffectChannel.None);
                    }
                }
            }



            // If we are falling off an edge or dropping, we need to add continual Y axis velocity so it looks like its
            // getting pushed towards the ground by gravity.
            if (m_isFallingOffEdge || m_isDropping)
            {
                // Speed due to gravity.
                m_currentVelocity += Vector3.down * 9.8f * Time.deltaTime;
            }


            // Apply current velocity and movement to ball.
            m_ballTransform.position += m_currentVelocity * Time.deltaTime; ;


            // If the ball is dropping to the ground, we need to check if it has reached the ground.
            if (m_isDropping)
            {

                // The ball is snapped onto the ground so the last frame's step cannot leave it
                // sunk below.
                if (m_ballTransform.position.y <= this.m_groundPlanePosition.y + m_ballRadius)
                {
                    // We hit the ground just now.

                    m_isDropping = false;
                    // Only vertical speed is dropped, so rolling continues with the horizontal
                    // speed it had.
                    m_currentVelocity.y = 0;


                    // Move ball to ground.
                    Vector3 position = m_ballTransform.position;
                    position.y = this.m_groundPlanePosition.y + m_ballRadius;
                    m_ballTransform.position = position;

                    // Trigger ball hit effect.
                    if (string.IsNullOrEmpty(m_onBallHitGround) == false)
                    {
                        this.EffectSet.Trigger(this.m_onBallHitGround, this.Model, null, EffectController.EffectChannel.None);
                    }
                }
            }



            // If the ball is falling off an edge, we need to track the amount of fall time that has elapsed since
            // the blas fell off the edge, so we'll know when to reset it.
            if (m_isFallingOffEdge)
            {
                // Only time after leaving the edge counts, not the initial drop.
                m_elapsedFallTime += Time.deltaTime;

                if (m_elapsedFallTime > m_fallTimeBeforeRestart)
                {
                    // Cleared before StartRolling so its already-rolling guard lets the next cycle
                    // begin.
                    m_isRolling = false;

                    // Trigger completion effect.
                    if (string.IsNullOrEmpty(m_onCompleteEffect) == false)
                    {
                        this.EffectSet.Trigger(this.m_onCompleteEffect, this.Model, null, EffectController.EffectChannel.None);
                    }

                    // If looping and we are not stopping (stopping indicated a trigger disable call), start another cycle.
                    if (m_loopWhenComplete && !m_isStopping)
                    {
                        this.StartRolling();
                    }

                    // The stop request is consumed at the end of every cycle, so a later Trigger
                    // starts looping again.
                    m_isStopping = false;
                }
            }


            // Rotate the ball as if it is rolling, and auto attach the groundAttachPoint to the ground.
            Vector3 groundMovement = new Vector3(m_currentVelocity.x, 0, m_currentVelocity.z);
            float distanceTravelled = groundMovement.magnitude;
            float circumference = m_ballRadius * Mathf.PI * 2;
            float distanceToRotationMultiplier = distanceTravelled / circumference;
            if (circumference > 0f)
            {
                // Degrees per second are speed / circumference × 360. Example: radius 0.5 gives a
                // circumference of about 3.14, so a speed of 6.28 spins 720°/s.
                m_ballTransform.Rotate(Vector3.right, 360 * distanceToRotationMultiplier * Time.deltaTime);
            }

            // Attach ground attach point to ball so actors and other triggers can be attached to it.
            if (m_groundAttachPoint)
            {
                Vector3 attached = m_ballTransform.position;
                // Kept at the bottom of the ball through the drop and the fall as well.
                attached.y -= m_ballRadius;
                m_groundAttachPoint.position = attached;
            }
        }
    }
}
