using System.Collections.Generic;
using Fentera;
using Fentera.Cameras;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Flees using the nav mesh
/// </summary>
public class ActionFleeAI : Action
{
    [SerializeField]
    private Vector2           m_distanceFromAttacker;     ///< The min max values to flee from a target     

    [SerializeField]
    private float             m_interval      = 1.0f;     ///< How often to find a new cover point

    /// <summary>
    /// Reused between calls and emptied at the end of every FindFleeDestination, so it holds
    /// nothing between runs.
    /// </summary>
    private List<Vector3>    m_destinationQuery = new List<Vector3>();     ///< Query of positions to choose from
    
    /// <summary>
    /// Gets the AI controller
    /// </summary>
    private AIController Controller
    {
        // Looked up with GetComponent on every access rather than cached.
        get { return Actor.GetComponent<AIController>(); }
    }

    /// <summary>
    /// Gets the animator proxy
    /// </summary>
    private AnimatorProxy Animator
    {
        get { return Controller.Animator; }
    }

    /// <summary>
    /// Gets the nav mesh agent
    /// </summary>
    private NavMeshAgent NavMeshAgent
    {
        get { return Actor.GetComponent<NavMeshAgent>(); }
    }

    /// <summary>
    /// Gets the targetable
    /// </summary>
    private Targetable Targetable
    {
        get { return Actor.GetComponent<Targetable>(); }
    }

    /// <summary>
    /// Draws a debug points when the object is selected
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        // Previews around the player rather than the controller's target, so it can differ from
        // the points actually chosen.
        if (Actor && PlayerController.Instance)
        {
            Gizmos.matrix = Matrix4x4.identity;

            // Debug draw all the points we can choose from
            List<Vector3> points = LevelManager.Instance.CurrentLevel.GetNavPointsInRange(PlayerController.Instance.transform.position, m_distanceFromAttacker);
            for (int a_index = 0; a_index < points.Count; ++a_index)
            {
                Vector3 point = points[a_index];

                Bounds bounds = new Bounds(point, Vector3.zero);
                // Yellow marks points inside the player camera frustum, which flight prefers; red
                // marks the rest.
                if (PlayerCamera.Instance.IsWithinFrustum(bounds))
                    Gizmos.color = Color.yellow;
                else
                    Gizmos.color = Color.red;

                Gizmos.DrawCube(point, Vector3.one * 0.1f);
            }
        }
    }
    
    /// <summary>
    /// Called when the action begins
    /// </summary>
    public override bool Begin()
    {
        if (!base.Begin())
            return false;

        // Find the flee destination
        FindFleeDestination();
        
        // FindFleeDestination schedules itself again, so it repeats every m_interval until
        // Complete cancels it.
        return true;
    }

    /// <summary>
    /// Called every frame
    /// </summary>
    public override bool Process()
    {
        if (!base.Process())
            return false;

        AIController controller = Controller;
        NavMeshAgent agent = NavMeshAgent;

        // Update the speed
        agent.speed = controller.CalculateMoveSpeed();

        // Update the animation
        AnimatorProxy animator = Animator;
        // MoveSpeed is 1 whenever the agent has a path and 0 otherwise, whatever its real speed;
        // MoveDirection is always 0.
        animator.SetFloat(UnityEngine.Animator.StringToHash("MoveSpeed"), agent.hasPath ? 1 : 0);
        animator.SetFloat(UnityEngine.Animator.StringToHash("MoveDirection"), 0);

        return true;
    }

    /// <summary>
    /// Called when the action completes
    /// </summary>
    public override void Complete()
    {
        // Update the animation
        AnimatorProxy animator = Animator;
        if (animator != null)
        {
            animator.SetFloat(UnityEngine.Animator.StringToHash("MoveSpeed"), 0);
        }

        // Cancels the repeating FindFleeDestination; without it the agent keeps getting new
        // destinations after the action ends.
        CancelInvoke();
        base.Complete();
    }

    /// <summary>
    /// Updates the end position
    /// </summary>
    private void FindFleeDestination()
    {
        // Update again later
        Invoke("FindFleeDestination", m_interval);

        // Get the nav mesh
        NavMeshAgent agent = NavMeshAgent;

        // Not target
        AIController controller = Controller;
        // The next search is already scheduled above, so this early return still runs again later;
        // with no target the agent holds its place.
        if (controller.Target == null)
        {
            agent.SetDestination(Actor.transform.position);
            agent.isStopped = true;
            return;
        }

        // Get the points we can go to
        List<Vector3> points = LevelManager.Instance.CurrentLevel.GetNavPointsInRange(controller.Target.transform.position, m_distanceFromAttacker);
        
        // Build a list of locations inside the frustum of the player
        for (int a_index = 0; a_index < points.Count; ++a_index)
        {
            Vector3 point = points[a_index];

            Bounds bounds = new Bounds(point, Vector3.zero);
            // Points the player camera can see are preferred over the rest of the range.
            if (PlayerCamera.Instance.IsWithinFrustum(bounds))
            {
                m_destinationQuery.Add(point);
            }
        }

        // If we didn't find anything in view, use any position in range
        if (m_destinationQuery.Count == 0 && points.Count > 0)
        {
            m_destinationQuery.AddRange(points);
        }

        // Pick the closests to go to
        if (m_destinationQuery.Count > 0)
        {
            // Picks the candidate nearest the actor, since the range query already bounds distance
            // from the target. Example: candidates 3 m and 5 m away give the 3 m one.
            float distance = float.MaxValue;
            Vector3 position = Vector3.zero;

            Vector3 mePosition = controller.transform.position;
            for (int a_index = 0; a_index < m_destinationQuery.Count; ++a_index)
            {
                float newDistance = Vector3.Distance(mePosition, m_destinationQuery[a_index]);

                if (newDistance < distance)
                {
                    distance = newDistance;
                    position = m_destinationQuery[a_index];
                }
            }
            
            agent.SetDestination(position);
            agent.isStopped = false;
        }
        // Don't move
        else
        {
            agent.SetDestination(Actor.transform.position);
            agent.isStopped = true;
        }

        // Nothing has been added when the no-target return above runs, so clearing here is enough.
        m_destinationQuery.Clear();
    }
}
