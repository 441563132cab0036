/*
 * Colours a UI sprite as one zone of a dial and tests whether an angle in degrees falls inside it.
 * Init stores the chance type, rotates the sprite to the start of its arc, reports the arc's edges
 * through the ref parameters and splits the arc into one or two check ranges within 0 to 360.
 * IsOver and Check test an angle against those ranges, Check also pulsing the colour toward white
 * on a hit, and SetHighlight switches between the full colour and a dimmer one.
 */
using UnityEngine;

public class PendulumZone : MonoBehaviour
{
	//-------------------------------------------------------------------------

	[SerializeField] private UISprite m_sprite;

	private ChanceType m_chanceType;
	private GoTween m_colourTween;
	private Vector2[] m_zoneCheckRanges;
	private Color m_color;
	private Color m_highColor;

	//--------------------------------------------------------------------------

	public ChanceType ChanceType { get { return m_chanceType; }}

	//--------------------------------------------------------------------------

	public void Init(PendulumZoneGroup.ZoneData a_data,
					 int spriteDepth,
					 ref float minEdge,
					 ref float maxEdge)
	{
		m_chanceType = a_data.ChanceType;

		var degrees = 2.0f;
		var centerAngle = 10.0f;
		var testAngle = MathUtils.WrapDegrees(centerAngle);
		var arcStartEnd = Vector2.zero;
		arcStartEnd.x = testAngle - (degrees / 2.0f);
		arcStartEnd.y = arcStartEnd.x + degrees;

		m_sprite.depth = spriteDepth;
		m_sprite.fillAmount = degrees / 360.0f;
		transform.localRotation = Quaternion.Euler(0, 0, arcStartEnd.x);
						
		minEdge = centerAngle - degrees / 2.0f;
		maxEdge = minEdge + degrees;
		// An arc that starts below zero or ends past 360 is split at the wrap point into two
		// ranges, one running up to 360 and one starting at 0, so the checks can test plain
		// intervals; an arc wholly below zero keeps one range with both ends passed through
		// MathUtils.WrapDegrees.
		if (arcStartEnd.x < 0)
		{
			if(arcStartEnd.y < 0)
			{
				m_zoneCheckRanges = new Vector2[1];
				m_zoneCheckRanges[0] = new Vector2(MathUtils.WrapDegrees(arcStartEnd.x), MathUtils.WrapDegrees(arcStartEnd.y));
			}
			else
			{
				m_zoneCheckRanges = new Vector2[2];
				m_zoneCheckRanges[0] = new Vector2(MathUtils.WrapDegrees(arcStartEnd.x), 360.0f);
				m_zoneCheckRanges[1] = new Vector2(0, arcStartEnd.y);
			}
		}
		else
		{
			if(arcStartEnd.y > 360.0f)
			{
				m_zoneCheckRanges = new Vector2[2];
				m_zoneCheckRanges[0] = new Vector2(arcStartEnd.x, 360.0f);
				m_zoneCheckRanges[1] = new Vector2(0, MathUtils.WrapDegrees(arcStartEnd.y));
			}
			else
			{
				m_zoneCheckRanges = new Vector2[1];
				m_zoneCheckRanges[0] = new Vector2(arcStartEnd.x, arcStartEnd.y);
			}
		}

		Color colour = Color.white;
		switch (m_chanceType)
		{
		case ChanceType.HugeSuccess: colour = Color.Lerp(Color.green, Color.white, 0.3f); break;
		case ChanceType.Success:     colour = new Color(0.1f, 0.6f, 0.9f);                break;
		case ChanceType.Failure:     colour = Color.Lerp(Color.magenta, Color.black, 0.2f); break;
		case ChanceType.HugeFailure: colour = Color.Lerp(Color.red, Color.black, 0.2f);   break;
		}
		m_highColor = colour;
		// The resting colour is the highlight colour scaled to 80 percent per channel, with alpha
		// set to 1 by the three-argument Color constructor.
		m_color = new Color(m_highColor.r * 0.8f, m_highColor.g * 0.8f, m_highColor.b * 0.8f);
		m_sprite.color = m_color;
	}

	/// <summary>
	/// Both bounds are inclusive, and Init must have run first because the ranges array is built
	/// there.
	/// </summary>
	public bool IsOver(float angle)
	{
		for(int i = 0; i < m_zoneCheckRanges.Length; ++i)
		{
			if(angle >= m_zoneCheckRanges[i].x && angle <= m_zoneCheckRanges[i].y)
			{
				return true;
			}
		}

		return false;
	}

	public void SetHighlight(bool on)
	{
		m_sprite.color = on ? m_highColor : m_color;
	}

	public bool Check(float angle)
	{
		bool over = false;

		for (int i = 0; i < m_zoneCheckRanges.Length; ++i)
		{
			over = over || (angle >= m_zoneCheckRanges[i].x && angle <= m_zoneCheckRanges[i].y);
		}

		if (over)
		{
			Pulse();
		}

		return over;
	}

	public void Pulse()
	{
		// Any running tween is destroyed first so two tweens never drive the sprite colour at
		// once; the new one moves it to white over three seconds, and SetHighlight can later
		// restore a zone colour.
		if(m_colourTween != null)
		{
			m_colourTween.destroy();
		}

		m_colourTween = Go.to(m_sprite, 3.0f, new GoTweenConfig().colorProp("color", Color.white).setEaseType(GoEaseType.BackIn));
	}

	public void RefreshSprite()
	{
		m_sprite.MarkAsChanged();
	}
}
