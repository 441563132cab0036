/*
 * Raises OnCollisionEnterEvent at most once per collider between FixedUpdate calls. Later contacts
 * with the same collider in that step are ignored.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ModelCollision : MonoBehaviour
{
    public delegate void CollisionDelegate(Collision a_collision);
    public CollisionDelegate OnCollisionEnterEvent;

    List<Collision> m_collisionsThisFrame = new List<Collision>();

    void FixedUpdate()
    {
        // Clearing here starts a new step, so the same collider can fire again after the next
        // FixedUpdate.
        m_collisionsThisFrame.Clear();
    }

    void OnCollisionEnter(Collision a_collision)
    {
        if(!m_collisionsThisFrame.Any((c)=>c.collider == a_collision.collider))
        {
            m_collisionsThisFrame.Add(a_collision);
	        if(OnCollisionEnterEvent != null)
	        {
	            OnCollisionEnterEvent(a_collision);
	        }
    	}
    }
}
