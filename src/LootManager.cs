/*
 * Spawns gold and food pickups near a requested point, keeping them out of the player's bounds and
 * on the navigation mesh. The scene's instance is exposed through the static Instance property,
 * set in Awake and cleared in OnDestroy. Each spawn chooses a position with CalculateLootPosition,
 * instantiates the matching prefab with a random yaw, then assigns the amount to the new pickup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class LootManager : MonoBehaviour
{
    #region Variables.Serialized

    [SerializeField()]
    private Loot m_goldPrefab = null;

    [SerializeField()]
    private Loot m_foodPrefab = null;
    #endregion

    #region Variables

    private static LootManager m_instance;
    #endregion

    #region Properties

    public static LootManager Instance
    {
        get { return m_instance; }
    }
    #endregion

    #region Methods

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public void SpawnGold(Vector3 a_position, int a_amount)
    {
        Vector3 position = CalculateLootPosition(a_position);
        Loot loot = Instantiate<Loot>(m_goldPrefab, position, Quaternion.Euler(0.0f, UnityEngine.Random.Range(-180.0f, 180.0f), 0.0f));
        loot.Amount = a_amount;
    }

    public void SpawnFood(Vector3 a_position, int a_amount)
    {
        Vector3 position = CalculateLootPosition(a_position);
        Loot loot = Instantiate<Loot>(m_foodPrefab, position, Quaternion.Euler(0.0f, UnityEngine.Random.Range(-180.0f, 180.0f), 0.0f));
        loot.Amount = a_amount;
    }

    /// <summary>
    /// Uses the point itself when it is valid. Otherwise it tries six points on a ring at twice the
    /// player's radius, 60 degrees apart, in random order without repeats. If none passes, it
    /// returns the original point.
    /// </summary>
    private Vector3 CalculateLootPosition(Vector3 a_position)
    {
        if(IsValidLootPosition(a_position)) {
            return a_position;
        }

        List<int> directions = new List<int>();
        int i;
        for(i = 0; i < 6; i++) {
            directions.Add(i);
        }

        float radius = PlayerController.Instance.GetComponent<Targetable>().Radius * 2.0f;
        while(directions.Count > 0) {
            int randIndex = UnityEngine.Random.Range(0, directions.Count);
            int directionIndex = directions[randIndex];
            directions.RemoveAt(randIndex);

            float dir = directionIndex * 60.0f;
            // Direction index 2 gives a yaw of 120 degrees, so with a radius of 1 the candidate
            // lies about 0.87 along +x and 0.5 along -z from the point.
            Vector3 lootPosition = a_position + (Quaternion.Euler(0.0f, dir, 0.0f) * Vector3.forward) * radius;
            if(IsValidLootPosition(lootPosition)) {
                return lootPosition;
            }
        }

        return a_position;
    }

    private bool IsValidLootPosition(Vector3 a_position)
    {
        // A point inside the player's collider bounds is rejected before the navmesh is sampled.
        Bounds playerBounds = PlayerController.Instance.GetComponent<Targetable>().Shape.GetComponent<Collider>().bounds;
        if(playerBounds.Contains(a_position)) {
            return false;
        }

        NavMeshHit hitInfo;
        // Requires a navmesh point within 1 unit whose horizontal offset is under 0.05. Because
        // the y difference is ignored, a point may still pass when it sits above or below the
        // mesh.
        if(NavMesh.SamplePosition(a_position, out hitInfo, 1.0f, NavMesh.AllAreas)) {
            Vector3 delta = a_position - hitInfo.position;
            delta.y = 0.0f;
            if(delta.magnitude < 0.05f) {
                return true;
            }
        }

        return false;
    }

    #endregion
}
