/*
 * Holds one node's search state for SimplePath: a serialized grid position plus the parent link
 * and G and H costs a search writes, with FScore as their sum; Reset clears the costs and parent
 * before reuse.
 */
using UnityEngine;

public class SimplePathNode : MonoBehaviour
{
  [SerializeField]
  Vector2 m_gridPosition;
  
  SimplePathNode m_parent;

  int m_gCost;
  int m_hScore;
  
  public Vector2 GridPosition
  {
    get { return m_gridPosition; }
    set { m_gridPosition = value; }
  }

  public SimplePathNode Parent
  {
    get { return m_parent; }
    set { m_parent = value; }
  }

  public int GCost
  {
    get { return m_gCost; }
    set { m_gCost = value; }
  }
  
  public int HScore
  {
    get { return m_hScore; }
    set { m_hScore = value; }
  }
  
  public int FScore
  {
    get { return m_gCost + m_hScore; }
  }

  public void Reset()
  {
    m_gCost = 0;
    m_hScore = 0;
    
    m_parent = null;
  }
}
