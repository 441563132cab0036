/*
 * Builds a Catmull-Rom curve through an ordered list of 3D control points and keeps the
 * straight-line segment lengths up to date as points are added. Points can be sampled by
 * normalised time with GetPointAtTime, or by distance along the straight-line length with
 * GetPointAt. Nearest-point queries first find the nearest control point, then project onto the
 * straight segments on either side of it. Add and Build keep the lengths consistent with the
 * points, but writing through ControlPoints does not.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Spline
{
    List<Vector3> m_controlPoints;
    float m_segmentDelta;
    float m_totalLength;
    /// <summary>
    /// One entry per control point: entry i is the straight distance from point i − 1 to point i,
    /// and the first entry is 0.
    /// </summary>
    List<float> m_segmentLengths;

    public Spline()
    {
        m_controlPoints = new List<Vector3>();
        m_segmentLengths = new List<float>();
    }

    public Spline( int a_initialCapacity )
    {
        m_controlPoints = new List<Vector3>( a_initialCapacity );
        m_segmentLengths = new List<float>( a_initialCapacity );
    }

    /// <summary>
    /// Returns the internal list itself, so points added or moved through it are not reflected in
    /// Length or the segment lengths.
    /// </summary>
    public List<Vector3> ControlPoints { get { return m_controlPoints; } }
    /// <summary>
    /// Sum of straight-line distances between consecutive points, not the arc length of the curved
    /// path.
    /// </summary>
    public float Length { get { return m_totalLength; } }
    public bool IsValid { get { return m_controlPoints.Count > 0; } }

    public void Clear()
    {
        m_controlPoints.Clear();
        m_segmentLengths.Clear();
        m_segmentDelta = 0f;
        m_totalLength = 0f;
    }

    public void Add( Vector3 a_controlPoint )
    {
        if( m_controlPoints.Count > 0 )
        {
            // Calculate segment length
            Vector3 prevControlPoint = m_controlPoints[ m_controlPoints.Count - 1 ];
            float length = Vector3.Distance( prevControlPoint, a_controlPoint );
            m_segmentLengths.Add( length );
            m_totalLength += length;
        }
        else
        {
            // The first point records a zero length so the two lists stay parallel. For example,
            // adding (0,0,0) then (3,4,0) gives lengths [0, 5] and Length 5.
            m_segmentLengths.Add( 0f );
        }

        // Add point to list
        m_controlPoints.Add( a_controlPoint );
        m_segmentDelta = 1f / m_controlPoints.Count;
    }

    public void Build( IEnumerable<Vector3> a_controlPoints )
    {
        // Resets the same state as Clear before adding, so rebuilding never keeps points or
        // lengths from earlier calls.
        m_controlPoints.Clear();
        m_segmentLengths.Clear();
        m_segmentDelta = 0f;
        m_totalLength = 0f;

        foreach( Vector3 point in a_controlPoints )
            Add( point );
    }

    public Vector3 GetClosestPoint( Vector3 a_pos )
    {
        int closestIndex = GetClosestControlPointToPos( a_pos );

        // Neighbour indices are clamped into range, so at either end one of the two tested
        // segments collapses to the end point itself.
        int index0 = Mathf.Clamp( closestIndex - 1, 0, m_controlPoints.Count - 1 );
        int index1 = Mathf.Clamp( closestIndex, 0, m_controlPoints.Count - 1 );
        int index2 = Mathf.Clamp( closestIndex + 1, 0, m_controlPoints.Count - 1 );

        Vector3 middlePoint = m_controlPoints[ index1 ];

        float t;
        Vector3 closestPoint1 = ClosestPointOnLineSegment( m_controlPoints[ index0 ], middlePoint, a_pos, out t );
        Vector3 closestPoint2 = ClosestPointOnLineSegment( middlePoint, m_controlPoints[ index2 ], a_pos, out t );

        Vector3 closestDist1 = a_pos - closestPoint1;
        Vector3 closestDist2 = a_pos - closestPoint2;
        // Squared distances are compared to avoid square roots; on a tie the segment after the
        // nearest point wins.
        if( closestDist1.sqrMagnitude < closestDist2.sqrMagnitude )
            return closestPoint1;

        return closestPoint2;
    }

    public Vector3 GetClosestPointOnCurve( Vector3 a_pos )
    {
        int closestIndex = GetClosestControlPointToPos( a_pos );

        int index0 = Mathf.Clamp( closestIndex - 1, 0, m_controlPoints.Count - 1 );
        int index1 = Mathf.Clamp( closestIndex, 0, m_controlPoints.Count - 1 );
        int index2 = Mathf.Clamp( closestIndex + 1, 0, m_controlPoints.Count - 1 );

        Vector3 middlePoint = m_controlPoints[ index1 ];

        float t1;
        float t2Segment;
        Vector3 closestPoint1 = ClosestPointOnLineSegment( m_controlPoints[ index0 ], middlePoint, a_pos, out t1 );
        // The clamped straight-segment parameter from this projection is reused below as the curve
        // parameter for the chosen segment.
        Vector3 closestPoint2 = ClosestPointOnLineSegment( middlePoint, m_controlPoints[ index2 ], a_pos, out t2Segment );

        Vector3 closestDist1 = a_pos - closestPoint1;
        Vector3 closestDist2 = a_pos - closestPoint2;

        float closestSegmentTime;
        // If the earlier segment is nearer, the base index moves back one so the evaluation below
        // starts at that segment's first point.
        if( closestDist1.sqrMagnitude < closestDist2.sqrMagnitude )
        {
            closestSegmentTime = t1;
            closestIndex = index0;
        }
        else
        {
            closestSegmentTime = t2Segment;
            closestIndex = index1;
        }

        // Calculate control points
        float t2 = closestSegmentTime * closestSegmentTime;
        float t3 = t2 * closestSegmentTime;

        // Catmull-Rom weights for the four points around the segment. At t = 0 they are (0, 1, 0,
        // 0) and at t = 1 they are (0, 0, 1, 0), so the curve passes through both end points of
        // the segment.
        float b2 = 0.5f * (-t3 + 2f * t2 - closestSegmentTime);
        float b3 = 0.5f * (3f * t3 - 5f * t2 + 2f);
        float b4 = 0.5f * (-3f * t3 + 4f * t2 + closestSegmentTime);
        float b5 = 0.5f * (t3 - t2);

        index0 = Mathf.Clamp( closestIndex - 1, 0, m_controlPoints.Count - 1 );
        index1 = Mathf.Clamp( closestIndex, 0, m_controlPoints.Count - 1 );
        index2 = Mathf.Clamp( closestIndex + 1, 0, m_controlPoints.Count - 1 );

        int index3 = Mathf.Clamp( closestIndex + 2, 0, m_controlPoints.Count - 1 );

        // If the chosen segment starts at the last point there is no following point, and that end
        // point is returned as is.
        if( index2 > index1 )
            return (m_controlPoints[ index0 ] * b2 + m_controlPoints[ index1 ] * b3 + m_controlPoints[ index2 ] * b4 + m_controlPoints[ index3 ] * b5);

        // startIndex and endIndex are the same point
        return m_controlPoints[ index1 ];
    }

    public int GetClosestControlPointToPos( Vector3 a_pos )
    {
        // Starts from point 0, so the list must not be empty, since indexing an empty list throws.
        // The strict < keeps the lowest index on ties.
        int closestControlPointIndex = 0;
        Vector3 dist = m_controlPoints[ closestControlPointIndex ] - a_pos;
        float closestSqrDist = dist.sqrMagnitude;
        for( int i = 1; i < m_controlPoints.Count; ++i )
        {
            dist = m_controlPoints[ i ] - a_pos;
            float sqrDist = dist.sqrMagnitude;
            if( sqrDist < closestSqrDist )
            {
                closestSqrDist = sqrDist;
                closestControlPointIndex = i;
            }
        }

        return closestControlPointIndex;
    }

    public Vector3 GetPointAt( float a_position )
    {
        // Distance is divided by Length and clamped to [0, 1]. Time is split evenly across
        // segments whatever their lengths, so distance matches true position only when all
        // segments are equal.
        return GetPointAtTime( Mathf.Clamp01( a_position / m_totalLength ) );
    }

    public Vector3 GetPointAtTime( float a_t )
    {
        int k = m_controlPoints.Count - 1;
        // Example with 5 points: k = 4 and a_t = 0.6 give 2.4, so segment 2 runs from point 2 to
        // point 3 with local time about 0.4, and points 1 and 4 are its outer neighbours.
        int segmentIndex = (int)(a_t * k);
        int startIndex = Mathf.Clamp( segmentIndex, 0, k );
        int endIndex = Mathf.Clamp( segmentIndex + 1, 0, k );

        // a_t = 1, or a single control point, makes start and end equal, so that control point is
        // returned without interpolation.
        if( endIndex > startIndex )
        {
            // On the first and last segments the outer neighbours are clamped onto the end points,
            // which duplicates them.
            int precedingIndex = Mathf.Clamp( segmentIndex - 1, 0, k );
            int terminatingIndex = Mathf.Clamp( segmentIndex + 2, 0, k );
            float segmentTime = a_t * k - segmentIndex;

            float t2 = segmentTime * segmentTime;
            float t3 = t2 * segmentTime;

            float b2 = 0.5f * (-t3 + 2f * t2 - segmentTime);
            float b3 = 0.5f * (3f * t3 - 5f * t2 + 2f);
            float b4 = 0.5f * (-3f * t3 + 4f * t2 + segmentTime);
            float b5 = 0.5f * (t3 - t2);

            Vector3 p0 = m_controlPoints[ precedingIndex ];
            Vector3 p1 = m_controlPoints[ startIndex ];
            Vector3 p2 = m_controlPoints[ endIndex ];
            Vector3 p3 = m_controlPoints[ terminatingIndex ];

            float tx = (p0.x * b2 + p1.x * b3 + p2.x * b4 + p3.x * b5);
            float ty = (p0.y * b2 + p1.y * b3 + p2.y * b4 + p3.y * b5);
            float tz = (p0.z * b2 + p1.z * b3 + p2.z * b4 + p3.z * b5);

            return new Vector3( tx, ty, tz );
        }

        // startIndex and endIndex are the same point
        return m_controlPoints[ startIndex ];
    }

    Vector3 ClosestPointOnLineSegment( Vector3 p0, Vector3 p1, Vector3 a_pos, out float t )
    {
        Vector3 posFromFirst = a_pos - p0;
        Vector3 firstToSecond = p1 - p0;

        float posAlongDir = Vector3.Dot( posFromFirst, firstToSecond );
        float lenOfSegment = Vector3.Dot( firstToSecond, firstToSecond );

        // t is the projection of a_pos onto the segment as a fraction of its length, clamped to
        // [0, 1], and a zero-length segment gives p0 with t = 0. Example: p0 (0,0,0), p1 (2,0,0)
        // and a_pos (1,1,0) give 2 / 4 = 0.5 and the point (1,0,0).
        if( lenOfSegment > 0 )
        {
            t = posAlongDir / lenOfSegment;

            if( t > 1.0f )
                t = 1.0f;
            else if( t < 0.0f )
                t = 0.0f;
        }
        else
            t = 0.0f;

        return p0 + (firstToSecond * t);
    }
}
