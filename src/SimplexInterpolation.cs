/*
 * Triangle helpers: Lerp blends three values at a 2D point with barycentric weights taken from
 * sub-triangle areas, and PointIsInTriangle tests containment by checking that the point lies on
 * the same side of each edge as the opposite vertex.
 */
using UnityEngine;

public static class SimplexInterpolation
{
  public static float Lerp(Vector2 a_point, Vector2 a_vertexA, float a_valueA, Vector2 a_vertexB, float a_valueB, Vector2 a_vertexC, float a_valueC)
  {
    // Each value is weighted by the area of the sub-triangle opposite its vertex: at P = A,
    // area(B,C,P) equals the whole and the result is valueA. Areas are unsigned, so the weights
    // sum to one only for points inside or on the triangle.
    float areaOfA = AreaOfTriangle(a_vertexA, a_vertexB, a_point) * a_valueC;
    float areaOfB = AreaOfTriangle(a_vertexA, a_vertexC, a_point) * a_valueB;
    float areaOfC = AreaOfTriangle(a_vertexB, a_vertexC, a_point) * a_valueA;
    
    float areaOfAllTriangle = AreaOfTriangle(a_vertexA, a_vertexB, a_vertexC);
    
    if (Mathf.Approximately(areaOfAllTriangle, 0.0f))
    {
      Debug.LogError("Cannot interpolate for triangle of area 0");
      // A degenerate triangle falls back to valueA rather than dividing by zero.
      return a_valueA;
    }
    
    return (areaOfA + areaOfB + areaOfC) / areaOfAllTriangle;
  }
  
  public static Vector3 Lerp(Vector2 a_point, Vector2 a_vertexA, Vector3 a_valueA, Vector2 a_vertexB, Vector3 a_valueB, Vector2 a_vertexC, Vector3 a_valueC)
  {
    Vector3 areaOfA = AreaOfTriangle(a_vertexA, a_vertexB, a_point) * a_valueC;
    Vector3 areaOfB = AreaOfTriangle(a_vertexA, a_vertexC, a_point) * a_valueB;
    Vector3 areaOfC = AreaOfTriangle(a_vertexB, a_vertexC, a_point) * a_valueA;
    
    float areaOfAllTriangle = AreaOfTriangle(a_vertexA, a_vertexB, a_vertexC);
    
    if (Mathf.Approximately(areaOfAllTriangle, 0.0f))
    {
      Debug.LogError("Cannot interpolate for triangle of area 0");
      return a_valueA;
    }
    
    return (areaOfA + areaOfB + areaOfC) / areaOfAllTriangle;
  }

  public static bool SameSide(Vector3 a_pointA, Vector3 a_pointB, Vector3 a_vertexA, Vector3 a_vertexB)
  {
    Vector3 heading = a_vertexB - a_vertexA;
    Vector3 cp1 = Vector3.Cross(heading, a_pointA - a_vertexA);
    Vector3 cp2 = Vector3.Cross(heading, a_pointB - a_vertexA);

    // A zero dot product counts as the same side, so points on an edge test as inside.
    if (Vector3.Dot(cp1, cp2) >= 0.0f)
    {
      return true;
    }

    return false;
  }
  
  public static bool PointIsInTriangle(Vector3 a_point, Vector3 a_vertexA, Vector3 a_vertexB, Vector3 a_vertexC)
  {
    if (SameSide(a_point, a_vertexA, a_vertexB, a_vertexC) && SameSide(a_point, a_vertexB, a_vertexA, a_vertexC) && SameSide(a_point, a_vertexC, a_vertexA, a_vertexB))
    {
      return true;
    }
    
    return false;
  }

  static float AreaOfTriangle(Vector2 a_vertexA, Vector2 a_vertexB, Vector2 a_vertexC)
  {
    // Shoelace formula: (0,0), (2,0), (0,2) gives |0 + 4 + 0| / 2 = 2.
    return Mathf.Abs((a_vertexA.x * (a_vertexB.y - a_vertexC.y) + a_vertexB.x * (a_vertexC.y - a_vertexA.y) + a_vertexC.x * (a_vertexA.y - a_vertexB.y)) / 2.0f);
  }
  
  static float VolumeOfTetrahedron(Vector3 a_vertexA, Vector3 a_vertexB, Vector3 a_vertexC)
  {
    // Absolute triple product of A, B and C divided by six, which is the volume of the tetrahedron
    // whose fourth vertex is the origin.
    return Mathf.Abs(  (a_vertexA.x * (a_vertexB.y * a_vertexC.z - a_vertexB.z * a_vertexC.y) - 
                        a_vertexA.y * (a_vertexB.x * a_vertexC.z - a_vertexB.z * a_vertexC.x) + 
                        a_vertexA.z * (a_vertexB.x * a_vertexC.y - a_vertexB.y * a_vertexC.x)) / 6.0f);
  }
}
