/*
 * Chooses the FlightPath a card follows when it moves from one CardContainer to another, and draws
 * the configured paths as editor gizmos. GetFlightPath first asks the source container's config
 * for bindings aimed at the destination. It then falls back to the destination's default-from
 * bindings, and finally to a named path looked up through CardManager. Each binding list is
 * scanned in order and the first binding whose MaxIndex covers the destination index wins. AddTo
 * and RemoveTo edit the destination list at run time, while the gizmo code samples each binding
 * through MotionController's position and rotation math.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardMotionConfig : MonoBehaviour
{
    /// <summary>
    /// Per-destination entry: its Bindings are tried in list order for moves from this container
    /// into Container.
    /// </summary>
    [System.Serializable]
    public class ToData
    {
        public CardContainer Container;
        public List<FlightPathBinding> Bindings = new List<FlightPathBinding>();
    }

    [System.Serializable]
    public class FlightPathBinding
    {
        public FlightPath FlightPath;
        /// <summary>
        /// Highest destination index this path applies to. Any negative value matches every index,
        /// so a -1 binding acts as a catch-all and shadows every binding after it.
        /// </summary>
        public int MaxIndex = -1;
    }

    [SerializeField]
    private List<FlightPathBinding> m_defaultFromBindings = new List<FlightPathBinding>();

    [SerializeField]
    private List<ToData> m_toList = new List<ToData>();

    /// <summary>
    /// Number of line segments used to sample each path in the gizmo view.
    /// </summary>
    [SerializeField]
    [Range(10, 50)]
    private int m_resolution = 10;

    /// <summary>
    /// A rotation marker is drawn every m_markers segments; 1 draws one at the end of each segment.
    /// </summary>
    [SerializeField]
    private int m_markers = 1;

    /// <summary>
    /// Returns null when either container is null or no binding or named path applies.
    /// </summary>
    public static FlightPath GetFlightPath(CardContainer a_from, CardContainer a_to, int a_toIndex = -1)
    {
        if (a_from != null && a_to != null)
        {
            int toIndex = a_toIndex;
            // A negative index stands for the destination's last current index, e.g. 3 cards give
            // 2. An empty container gives -1, which the first binding of any non-empty list
            // matches.
            if (toIndex < 0)
            {
                toIndex = a_to.Cards.Count - 1;
            }

            // check from container has a binding to the specific to container.
            CardMotionConfig fromMotionConfig = a_from.CardMotionConfig;
            if (fromMotionConfig != null)
            {
                var toData = fromMotionConfig.GetToData(a_to);
                if (toData != null)
                {
                    // find binding for to index
                    FlightPath toFromFlightPath = GetFlightPath(toIndex, toData.Bindings);
                    if (toFromFlightPath != null)
                        return toFromFlightPath;
                }
            }

            // fall back to the to container's default from bindings.
            CardMotionConfig toMotionConfig = a_to.CardMotionConfig;
            // The named CardPositionFlightPath is only consulted when the destination has no
            // CardMotionConfig at all; a config with no matching default binding yields null.
            if (toMotionConfig != null)
            {
                FlightPath defaultFlightPath = GetFlightPath(toIndex, toMotionConfig.m_defaultFromBindings);
                if (defaultFlightPath != null)
                    return defaultFlightPath;
            }
            else if (!string.IsNullOrEmpty(a_to.CardPositionFlightPath))
            {
                return CardManager.Instance.GetCardFlightPath(a_to.CardPositionFlightPath);
            }
        }

        return null;
    }

    /// <summary>
    /// Linear first-match scan. Example: bindings {MaxIndex 2 → A, MaxIndex -1 → B} return A for
    /// index 1 and B for index 5; an empty list returns null.
    /// </summary>
    private static FlightPath GetFlightPath(int a_index, List<FlightPathBinding> a_bindings)
    {
        for (int i = 0; i < a_bindings.Count; i++)
        {
            FlightPathBinding binding = a_bindings[i];

            if (a_index <= binding.MaxIndex || binding.MaxIndex < 0)
            {
                return binding.FlightPath;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first entry for the container, so when repeated AddTo calls create duplicates,
    /// the earliest entry decides.
    /// </summary>
    private ToData GetToData(CardContainer a_container)
    {
        for (int i = 0; i < m_toList.Count; i++)
        {
            ToData toData = m_toList[i];
            if (toData.Container == a_container)
            {
                return toData;
            }
        }

        return null;
    }

    /// <summary>
    /// Appends a new entry with a single catch-all binding, since MaxIndex keeps its -1 default,
    /// even when the container is already listed.
    /// </summary>
    public void AddTo(CardContainer a_container, FlightPath a_flightPath)
    {
        FlightPathBinding binding = new FlightPathBinding
        {
            FlightPath = a_flightPath
        };

        ToData toData = new ToData
        {
            Container = a_container
        };
        toData.Bindings.Add(binding);
        m_toList.Add(toData);
    }

    public void RemoveTo(CardContainer a_container)
    {
        // Walks backwards so RemoveAt does not shift entries not yet visited; every entry for the
        // container is removed.
        for (int i = m_toList.Count - 1; i >= 0; i--)
        {
            ToData toData = m_toList[i];
            if (toData.Container == a_container)
            {
                m_toList.RemoveAt(i);
            }
        }
    }

    private void OnDrawGizmos()
    {

    }

    private void OnDrawGizmosSelected()
    {
        // Only entries whose destination container is set are drawn.
        for (int i = 0; i < m_toList.Count; i++)
        {
            ToData toData = m_toList[i];
            if (toData.Container != null)
            {
                for (int j = 0; j < toData.Bindings.Count; j++)
                {
                    DrawBindingGizmos(toData, toData.Bindings[j]);
                }
            }
        }
    }

    private void DrawBindingGizmos(ToData a_toData, FlightPathBinding a_binding)
    {
        if (a_binding.FlightPath != null)
        {
            // The gizmo target has no Parent, so ToPosition is used as a world position, and the
            // start is this object's position.
            MotionTarget target = new MotionTarget
            {
                FlightPath = a_binding.FlightPath,
                FromPosition = transform.position,
                ToPosition = a_toData.Container.transform.position,
            };

            if (target != null)
            {
                Vector3 toPosition = target.ToPosition;
                if (target.Parent != null)
                {
                    toPosition = target.Parent.TransformPoint(toPosition);
                }

                Gizmos.color = Color.white;
                Vector3 fromPosition = target.FromPosition;
                Gizmos.DrawLine(fromPosition, toPosition);

                Vector3 forward = (toPosition - fromPosition).normalized;

                Vector3 right;
                Vector3 up;
                // These are the axes CalculatePosition uses for the X, Y and Z curve offsets,
                // drawn 0.2 long from the start point.
                MotionController.GetAxes(target.FlightPath, ref forward, out right, out up);

                // forward
                Gizmos.color = Color.blue;
                Gizmos.DrawLine(fromPosition, fromPosition + forward * 0.2f);

                // right
                Gizmos.color = Color.red;
                Gizmos.DrawLine(fromPosition, target.FromPosition + right * 0.2f);

                // up
                Gizmos.color = Color.green;
                Gizmos.DrawLine(fromPosition, fromPosition + up * 0.2f);

                // Segment i spans t = i/m_resolution to (i+1)/m_resolution; with 10 segments the
                // last one ends at t = 1.
                for (int i = 0; i < m_resolution; i++)
                {
                    float t0 = i / (float)m_resolution;
                    float t1 = (i + 1) / (float)m_resolution;

                    Vector3 p0 = MotionController.CalculatePosition(target, t0);
                    Vector3 p1 = MotionController.CalculatePosition(target, t1);

                    Gizmos.color = Color.yellow;
                    Gizmos.DrawLine(p0, p1);

                    // Example: m_resolution 10 and m_markers 3 draw rotation frames at i = 0, 3, 6
                    // and 9, i.e. at t = 0.1, 0.4, 0.7 and 1.0.
                    if (i % m_markers == 0)
                    {
                        // transformations
                        Quaternion q = MotionController.CalculateRotation(target, t1);

                        // forward
                        Gizmos.color = Color.cyan;
                        Vector3 d = q * Vector3.forward;
                        Gizmos.DrawLine(p1, p1 + d * 0.1f);

                        Gizmos.color = Color.grey;
                        Vector3 u = q * Vector3.up;
                        Gizmos.DrawLine(p1, p1 + u * 0.1f);

                        Gizmos.color = Color.magenta;
                        Vector3 r = q * Vector3.right;
                        Gizmos.DrawLine(p1, p1 + r * 0.1f);
                    }
                }
            }
        }
    }
}
