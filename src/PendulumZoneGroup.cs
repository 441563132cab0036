/*
 * Builds a row of arc pieces from zone data, swings them back and forth between two angles as a
 * ping-pong over time, and pads the unused part of the 0 to 70 degree range with blank pieces.
 * Init places the zones and the padding and turns the stored angle bounds into the rotation range
 * of the whole group. Swing starts or resumes the motion, Update turns elapsed time into a
 * rotation each frame, and Stop freezes it while remembering the phase. Edge effects go out
 * through the callback given to Swing, and CleanUp destroys every piece Init created.
 */
using UnityEngine;
using System.Collections.Generic;
using Fentera;

public class PendulumZoneGroup : MonoBehaviour
{
	//-------------------------------------------------------------------------

	public enum Direction
	{
		/// <summary>
		/// RANDOM picks MIN or MAX the first time Swing needs a direction and keeps that choice
		/// afterwards.
		/// </summary>
		MIN = 1,
		MAX = 2,
		RANDOM = 3,
	}

	[System.Serializable]
	public class Data
	{
		public List<ZoneData> Zones = new List<ZoneData>();
		public NodeCanvas.Framework.BBParameter<bool> Moving = false;
		/// <summary>
		/// Init clamps both ends of AngleRange to 0 through 70 degrees; Duration is the time,
		/// before the global multiplier, for one pass from one bound to the other.
		/// </summary>
		[NodeCanvas.Framework.IncludeParseVariables]
		public BBFloatRange AngleRange = new BBFloatRange(0, 70);
		[NodeCanvas.Framework.IncludeParseVariables]
		public BBFloatRange Duration = new BBFloatRange(1.0F, 1.0F);
		public NodeCanvas.Framework.BBParameter<Direction> GroupDirection = new NodeCanvas.Framework.BBParameter<Direction>(Direction.MIN);
	}

	[System.Serializable]
	public class ZoneData
	{
		/// <summary>
		/// Offset is a gap in degrees added before the arc, both to its rotation and to the running
		/// angle used for the next zone.
		/// </summary>
		public float Offset;
		public Pendulum.ArcSize ArcSize;
		public ChanceType ChanceType;
	}

	//-------------------------------------------------------------------------

	private readonly List<PendulumArc> m_zones = new List<PendulumArc>();
	/// <summary>
	/// Boundary pieces are reparented to this object's parent, so they are kept here to be
	/// destroyed by CleanUp.
	/// </summary>
	private readonly List<GameObject> m_boundaryZones = new List<GameObject>();

	private float m_duration;
	private bool m_swing;
	private float m_minAngle;
	private float m_maxAngle;
	private float m_anglePos;
	private float m_localZ;
	private Direction m_direction = Direction.MIN;
	/// <summary>
	/// Phase, from 0 at the min bound to 1 at the max bound, at which the group rests after Init
	/// and from which Swing starts.
	/// </summary>
	private float m_animStartingPercent = 0.5f;
	
	private float m_animStartTime;
	private bool m_effectGroupLeft = false;
	private System.Action<string> m_triggerEffect;
	/// <summary>
	/// Raw ping-pong phase from 0 to 2 recorded by Stop; zero means there is no stop to resume
	/// from.
	/// </summary>
	private float m_animStopPercent;
	private bool? m_directionRandom = null;

	//-------------------------------------------------------------------------

	public float Duration { get { return m_duration; } set { m_duration = value; }}
	public List<PendulumArc> Zones { get { return m_zones; } }

	//-------------------------------------------------------------------------

	private void Update()
	{
		UpdatePosition(Time.time);
	}

	private void UpdatePosition(float a_time)
	{
		if(m_swing)
		{
			// Elapsed time modulo two durations, divided by one, gives a phase from 0 to 2 that is
			// folded back above 1, so the group goes min to max and back; with a 2 second duration
			// and 3 seconds elapsed, 3 / 2 is 1.5, which folds to 0.5 on the way back.
			var percent = ((a_time - m_animStartTime) % (m_duration * 2)) / m_duration;
			if(percent > 1)
			{
				percent = 2-percent;
			}

			if(m_zones.Count > 0)
			{
				// Each edge effect fires once per arrival: the flag flips on reaching the left
				// edge, only a flip back at the right edge allows the next left one, and nothing
				// fires when the group has no zones.
				if(percent <= 0.025735294f)
				{
					if(!m_effectGroupLeft)
					{
						m_effectGroupLeft = true;
						TriggerEffect("pendulum_zone_group_left_edge");
					}
				}
				else if(percent >= 0.9742647f)
				{
					if(m_effectGroupLeft)
					{
						m_effectGroupLeft = false;
						TriggerEffect("pendulum_zone_group_right_edge");
					}
				}
			}

			m_localZ = m_minAngle + (m_maxAngle - m_minAngle) * percent;
			// Init adds 35 to both bounds and this subtraction undoes it, so in the worked example
			// in Init the group rotates from 0 to 15 degrees.
			transform.localRotation = Quaternion.Euler(0, 0, m_localZ - 0f-35.0f);
		}
	}

	//-------------------------------------------------------------------------

	public void Init(Data a_data, Transform a_pivot, Pendulum.PendulumPieces a_pieces, float globalTimeMultiplier)
	{
		m_direction = a_data.GroupDirection.value;
		m_duration = a_data.Duration.Value * globalTimeMultiplier;
		m_minAngle = Mathf.Clamp(a_data.AngleRange.Min, 0, 70);
		m_maxAngle = Mathf.Clamp(a_data.AngleRange.Max, 0, 70);

		// With no zones the method stops after reading the settings, leaving no arcs, no padding
		// and the bounds unconverted.
		if (a_data.Zones.Count == 0)
		{
			return;
		}

		// A group that does not move gets a zero duration, which keeps Swing from starting it.
		if (!a_data.Moving.value)
		{
			m_duration = 0;
		}

		m_localZ = 0;

		var targetAngle = m_minAngle;

		for(int i = 0; i < a_data.Zones.Count; ++i)
		{
			var a_zone = a_data.Zones[i];
			var arcGO = GetArc(a_zone.ArcSize, a_pieces);
			var arc = ObjectUtils.Instantiate<PendulumArc>(arcGO, transform, true);
			var size = GetArcSize(a_zone.ArcSize);
			arc.SetWidth(size);
			arc.SetChanceType(a_zone.ChanceType);
			arc.Offset = a_zone.Offset;
			// Each arc is rotated by its width plus the running angle plus its offset, less 35;
			// with a min angle of 10 and zones of 5 and 8 degrees, the second with offset 2, the
			// rotations are -20 and -10 and targetAngle ends at 25.
			arc.transform.localRotation = Quaternion.Euler(0, 0, size - 0.0f-35.0f + targetAngle + a_zone.Offset);
			m_zones.Add(arc);
			targetAngle += (size + a_zone.Offset);
		}

		// totalAngle spans from the start of the first zone, after its offset, to the end of the
		// last, and midAngle is its centre; in the example above these are 15 and 17.5.
		var driftAngle = m_minAngle + a_data.Zones[0].Offset;
		var totalAngle = targetAngle - driftAngle;
		var midAngle = totalAngle / 2.0f + driftAngle;

		// Either overflow logs an error and zeroes the duration so the group stays still, but the
		// zones already placed are kept.
		if (targetAngle > m_maxAngle)
		{
			m_duration = 0;
			Debug.LogError("PendulumZoneGroup->Init() - zones extend too far (" + targetAngle + ") the maximum that can fit is (" + m_maxAngle + ")", this);
		}

		if (m_minAngle + totalAngle > m_maxAngle)
		{
			m_duration = 0;
			Debug.LogError("PendulumZoneGroup->Init() - zones are too big (" + totalAngle + ") to fit in the range (" + m_minAngle + " -> " + m_maxAngle + ").", this);
		}

		// Build up the boundary

		// Blanks are positioned along the remaining distance on the max side of the arc.
		if (a_data.Moving.value)
		{
			// Padding on the max side covers the whole degrees from the max angle up to 70,
			// starting with an end piece; a gap under 2 degrees gets no padding.
			var fillSize = 70 - m_maxAngle;

			if (fillSize >= 2)
			{
				var arcPieces = GetArcPieces((int)fillSize);
				var curMaxAngle = m_maxAngle;

				var end = a_pieces.m_endPiece;
				var endGO = ObjectUtils.Instantiate<Transform>(end, transform, true);
				endGO.transform.localRotation = Quaternion.Euler(0, 0, -34.0f + curMaxAngle);
				endGO.transform.localPosition = new Vector3(0f, 0.0f, 0.0046f);
				// Passing true keeps the world pose while moving the piece under this object's
				// parent, so the padding stays fixed while the group swings.
				endGO.transform.SetParent(transform.parent, true);
				m_boundaryZones.Add(endGO.gameObject);

				for (int i = 0; i < arcPieces.Count; ++i)
				{
					var a_zone = arcPieces[i];
					var arcGO = GetArc(a_zone, a_pieces);
					var arc = ObjectUtils.Instantiate<PendulumArc>(arcGO, transform, true);
					var size = GetArcSize(a_zone);
					arc.SetBlank();
					arc.transform.localRotation = Quaternion.Euler(0, 0, size - 0.0f-35.0f + curMaxAngle);
					arc.transform.localPosition = new Vector3(0f, 0.0f, 0.0046f);
					arc.transform.SetParent(transform.parent, true);
					m_boundaryZones.Add(arc.gameObject);
					curMaxAngle += size;
				}
			}

			// Blanks are positioned along the remaining distance on the min side of the arc.
			var remainingSize = m_minAngle;

			if (remainingSize >= 2)
			{
				var arcPieces = GetArcPieces((int)remainingSize);
				// The min side starts from the fractional part of the min angle and lays blanks
				// for its whole degrees, then caps them with an end piece placed one degree back.
				var curZ = m_minAngle - (int)m_minAngle;

				for (int i = 0; i < arcPieces.Count; ++i)
				{
					var a_zone = arcPieces[i];
					var arcGO = GetArc(a_zone, a_pieces);
					var arc = ObjectUtils.Instantiate<PendulumArc>(arcGO, transform, true);
					var size = GetArcSize(a_zone);
					arc.SetBlank();
					arc.transform.localRotation = Quaternion.Euler(0, 0, size - 0.0f-35.0f + curZ);
					arc.transform.localPosition = new Vector3(0f, 0.0f, 0.0046f);
					arc.transform.SetParent(transform.parent, true);
					m_boundaryZones.Add(arc.gameObject);
					curZ += size;
				}

				// Last piece, for tweaking positioning
				var end = a_pieces.m_endPiece;
				var endGO = ObjectUtils.Instantiate<Transform>(end, transform, true);
				endGO.transform.localRotation = Quaternion.Euler(0, 0, -34.0f + curZ - 1);
				endGO.transform.localPosition = new Vector3(0f, 0.0f, 0.0046f);
				endGO.transform.SetParent(transform.parent, true);
				m_boundaryZones.Add(endGO.gameObject);
			}
		}

		// Reduce the bounds
		var curMin = m_minAngle;
		// The bounds become the group rotations, plus 35, that carry the zones from the old min to
		// the old max; in the example with a max of 40 they become 35 and 50, and the starting
		// phase is 0.
		m_maxAngle = m_maxAngle - totalAngle / 2.0f + 35 - midAngle;
		m_minAngle = m_minAngle + totalAngle / 2.0f + 35 - midAngle;
		var animSize = m_maxAngle - m_minAngle;
		// When the zones leave no room to move, the starting phase keeps its previous value.
		if (animSize > 0)
		{
			m_animStartingPercent = (midAngle - curMin - totalAngle / 2.0f) / animSize;
		}
		m_localZ = m_minAngle + (m_maxAngle - m_minAngle) * m_animStartingPercent;
	}

	/// <summary>
	/// Context-menu helper that logs the piece split for every length from 2 to 70;
	/// DebugGetArcPieces marks a length it cannot split with three -1 entries.
	/// </summary>
	[ContextMenu("TestArcSizes")]
	private void DebugTestArcPieces()
	{
		for (int i = 2; i <= 70; ++i)
		{
			var result = DebugGetArcPieces(i);
			string full = "{";
			for (int j = 0; j < result.Count; ++j)
			{
				full += result[j];
				if (j < result.Count - 1)
					full += ",";
			}

			Debug.Log(i + " = " + full + "}");
		}

	}

	private List<int> DebugGetArcPieces(int length)
	{
		var pieces = new List<int>()
		{
			15, 8, 5, 4, 3, 2
		};
		
		var minSize = pieces[pieces.Count - 1];

		var zoneData = new List<int>();
		while (length >= 2)
		{
			bool found = false;
			for (int i = 0; i < pieces.Count; ++i)
			{
				if (length - pieces[i] > minSize || length - pieces[i] == 0)
				{
					zoneData.Add(pieces[i]);
					length -= pieces[i];
					found = true;
					break;
				}
			}

			if (!found)
			{
				zoneData.Add(-1);
				zoneData.Add(-1);
				zoneData.Add(-1);
				return zoneData;
			}
		}

		return zoneData;
	}

	/// <summary>
	/// Greedily takes the largest piece that leaves either nothing or more than 2 degrees, so a
	/// remainder of 1 or 2 never occurs; 17 becomes 8, 5 and 4 because 15 would leave 2.
	/// </summary>
	private List<Pendulum.ArcSize> GetArcPieces(int length)
	{
		var pieces = new List<int>()
		{
			15, 8, 5, 4, 3, 2
		};

		var minSize = pieces[pieces.Count - 1];

		var zoneData = new List<Pendulum.ArcSize>();
		while (length >= 2)
		{
			bool found = false;
			for (int i = 0; i < pieces.Count; ++i)
			{
				if (length - pieces[i] > minSize || length - pieces[i] == 0)
				{
					var zone = GetArcFromSize(pieces[i]);
					if (zone != null)
					{
						zoneData.Add(zone.Value);
					}

					length -= pieces[i];
					found = true;
					break;
				}
			}

			// If no piece fits, the pieces found so far are returned and the rest of the length
			// stays uncovered.
			if (!found)
			{
				return zoneData;
			}
		}

		return zoneData;
	}

	//--------------------------------------------------------------------------

	private PendulumArc GetArc(Pendulum.ArcSize a_size, Pendulum.PendulumPieces a_pieces)
	{
		// Sizes not listed return null here, while GetArcSize throws NotSupportedException for
		// them.
		switch(a_size)
		{
		case Pendulum.ArcSize._2: return a_pieces.m_arc2;
		case Pendulum.ArcSize._3: return a_pieces.m_arc3;
		case Pendulum.ArcSize._4: return a_pieces.m_arc4;
		case Pendulum.ArcSize._5: return a_pieces.m_arc5;
		case Pendulum.ArcSize._8: return a_pieces.m_arc8;
		case Pendulum.ArcSize._15: return a_pieces.m_arc15;
		}
		return null;
	}

	public static float GetArcSize(Pendulum.ArcSize a_size)
	{
		switch (a_size)
		{
		case Pendulum.ArcSize._2: return 2f;
		case Pendulum.ArcSize._3: return 3f;
		case Pendulum.ArcSize._4: return 4f;
		case Pendulum.ArcSize._5: return 5f;
		case Pendulum.ArcSize._8: return 8f;
		case Pendulum.ArcSize._15: return 15f;
		}

		throw new System.NotSupportedException();
	}

	private Pendulum.ArcSize? GetArcFromSize(int a_size)
	{
		switch (a_size)
		{
		case 2: return Pendulum.ArcSize._2;
		case 3: return Pendulum.ArcSize._3;
		case 4: return Pendulum.ArcSize._4;
		case 5: return Pendulum.ArcSize._5;
		case 8: return Pendulum.ArcSize._8;
		case 15: return Pendulum.ArcSize._15;
		}

		return null;
	}

	public ChanceType GetBestChanceType()
	{
		// Starts from HugeFailure, so a group with no zones reports HugeFailure, and keeps each
		// type that Pendulum.IsChanceBetter ranks above the current best.
		var bestChance = ChanceType.HugeFailure;
		for(var i=0; i<m_zones.Count; ++i)
		{
			var chanceType = m_zones[i].ChanceType;
			if(Pendulum.IsChanceBetter(chanceType, bestChance))
			{
				bestChance = chanceType;
			}
		}
		return bestChance;
	}

	/// <summary>
	/// Fills the caller's list with arcs sharing a_arc's chance type in the same unbroken run; a
	/// run breaks at a different type or at an arc with a positive offset, which starts the next
	/// run. Breaks before a_arc clear the list, the first break after it ends the walk, a_arc is
	/// never added, and the list ends empty if a_arc is not in this group. For Success, Success,
	/// HugeFailure, Success, Success with a_arc fourth, only the fifth arc remains.
	/// </summary>
	public void SetAdjacent(List<PendulumArc> a_adjacent, PendulumArc a_arc)
	{
		var found = false;
		for(var i=0; i<m_zones.Count; i++)
		{
			if(m_zones[i].ChanceType != a_arc.ChanceType || m_zones[i].Offset > 0)
			{
				if(found)
				{
					break;
				}
				else
				{
					a_adjacent.Clear();
				}
			}
			
			if(m_zones[i] == a_arc)
			{
				found = true;
			}
			else if(m_zones[i].ChanceType == a_arc.ChanceType)
			{
				a_adjacent.Add(m_zones[i]);
			}
		}

		if(found)
		{
			return;
		}

		a_adjacent.Clear();
	}

	//-------------------------------------------------------------------------

	public void Swing(System.Action<string> a_triggerEffect)
	{
		// The callback is stored even when the duration is zero and the group does not swing.
		m_triggerEffect = a_triggerEffect;
		if (m_duration > 0)
		{
			m_swing = true;
			// A stored stop phase sets the start time back so UpdatePosition resumes at that same
			// phase.
			if (m_animStopPercent > 0)
			{
				m_animStartTime = Time.time - m_animStopPercent * m_duration;
			}
			else
			{
				switch(m_direction)
				{
				case Direction.MIN:
					// Setting the start back by 2 minus the starting phase puts the phase past 1,
					// so it folds to the starting point and heads toward the min bound, with the
					// flag cleared so the left-edge effect fires on arrival; MAX uses the phase
					// itself and heads toward max.
					m_animStartTime = Time.time - m_duration * (2.0f - m_animStartingPercent);
					m_effectGroupLeft = false;
					break;
				case Direction.MAX:
					m_animStartTime = Time.time - m_duration * m_animStartingPercent;
					m_effectGroupLeft = true;
					break;
				default:
					{
						if(m_directionRandom == null)
						{
							m_directionRandom = (Random.value > 0.5f);
						}

						if(m_directionRandom.Value)
						{
							m_animStartTime = Time.time - m_duration * (2.0f - m_animStartingPercent);
							m_effectGroupLeft = false;
						}
						else
						{
							m_animStartTime = Time.time - m_duration * m_animStartingPercent;
							m_effectGroupLeft = true;
						}
					}
					break;
				}
			}
		}
	}

	public void Stop(float a_time)
	{
		// The raw 0 to 2 phase is recorded before the final position update so a later Swing
		// continues in the same direction; a stop exactly at phase 0 counts as no stop.
		m_animStopPercent = ((a_time - m_animStartTime) % (m_duration * 2)) / m_duration;
		UpdatePosition(a_time);
		m_swing = false;
	}

	//-------------------------------------------------------------------------

	public void CleanUp()
	{
		// Entries destroyed elsewhere compare equal to null in Unity and are skipped; both lists
		// are emptied so a later Init starts fresh.
		for (int i = 0; i < m_zones.Count; ++i)
		{
			if (m_zones[i] != null)
			{
				ObjectUtils.Destroy(m_zones[i].gameObject);
			}
		}
		m_zones.Clear();

		for (int i = 0; i < m_boundaryZones.Count; ++i)
		{
			if (m_boundaryZones[i] != null)
			{
				ObjectUtils.Destroy(m_boundaryZones[i]);
			}
		}
		m_boundaryZones.Clear();
		
	}

	//-------------------------------------------------------------------------

	private void TriggerEffect(string a_effect)
	{
		// Effects are sent only when Swing has supplied a callback and the effect name is not
		// empty.
		if (m_triggerEffect != null && !string.IsNullOrEmpty(a_effect))
		{
			m_triggerEffect.Invoke(a_effect);
		}
	}
}
