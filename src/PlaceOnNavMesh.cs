/*
 * At Start, moves the object to the nearest NavMesh point within m_distance in any area; otherwise
 * it stays put.
 */
using UnityEngine;
using UnityEngine.AI;

public class PlaceOnNavMesh : MonoBehaviour
{
    [SerializeField] float m_distance = 1f;

    void Start () 
    {
        NavMeshHit hit;
        if(NavMesh.SamplePosition(transform.position, out hit, m_distance, NavMesh.AllAreas))
        {
            transform.position = hit.position;
        }
    }
}
