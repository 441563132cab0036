/*
 * Pushes hair-occlusion, stubble and warpaint shader properties onto this object's Renderer
 * through a MaterialPropertyBlock. The parameterless Apply fills in any mask that is not already
 * cached from the player's customisation (style set, hair colour, warpaint), then hands everything
 * to the six-argument Apply. That overload caches the non-null masks, writes the properties and
 * assigns the block to the renderer. Apply runs on enable, on SetOcclusion, and whenever the
 * static TriggerUpdate raises DebugUpdate, which each instance subscribes to from Awake until
 * OnDestroy.
 */
using UnityEngine;

public class PlayerHairOcclusion : MonoBehaviour 
{
	private MaterialPropertyBlock m_block;
	private Renderer m_renderer;

	/// <summary>
	/// Only sent to the shader as _HairOcclusionAmount when a blend mask is being applied, so a new
	/// value set without a mask has no visible effect.
	/// </summary>
	private float m_hairOcclusionAmount = 1.0f;

	private Texture2D m_blendMask;
	private Texture2D m_stubbleMask;
	private float m_stubbleAmount = 0;
	private Color m_stubbleColour;
	private Texture2D m_warpaintMask;

	/// <summary>
	/// Static, so one TriggerUpdate call makes every subscribed instance reapply at once.
	/// </summary>
	public static event System.Action DebugUpdate;

	private void Awake()
	{
		m_renderer = GetComponent<Renderer>();
		DebugUpdate += HandleDebug;
	}

    public void SetOcclusion(float a_amount)
    {
        m_hairOcclusionAmount = a_amount;
        Apply();
    }

	private void OnDestroy()
	{
		DebugUpdate -= HandleDebug;
	}

	public static void TriggerUpdate()
	{
		if (DebugUpdate != null)
		{
			DebugUpdate();
		}
	}

	private void HandleDebug()
	{
		Apply();
	}

	void OnEnable()
	{
		Apply();
	}

	public void Apply()
	{
		// The block is created only here; the six-argument overload returns early while it is
		// null, so this overload must run first (OnEnable does that).
		if (m_block == null)
		{
			m_block = new MaterialPropertyBlock();
		}

		Texture2D blendMask = m_blendMask;
		Texture2D stubbleMask = m_stubbleMask;
		float stubbleAmount = m_stubbleAmount;
		Color stubbleColour = m_stubbleColour;
		Texture2D warpaintMask = m_warpaintMask;

		// Once a blend mask has been cached by an earlier call, it is reused and the style set is
		// not read again.
		if (m_blendMask == null)
		{
			var styleSet = Player.Instance.Customisation.StyleSet;
			var ethnicitySet = Player.Instance.Customisation.EthnicitySet;

			blendMask = styleSet.m_hairBlendMask;
		}

		if (m_stubbleMask == null)
		{
			var styleSet = Player.Instance.Customisation.StyleSet;
			Color playerStubbleColour;
			// Styles with colour take stubble colour from the player's selected hair colour index;
			// other styles use the bald stubble colour.
			if (styleSet.m_hasColour)
			{
				HairColourDefinitions.HairColourDefinition colourDefinition = Player.Instance.Customisation.GetHairColourForIndex(Player.Instance.Customisation.HairColour);
				playerStubbleColour = colourDefinition.StubbleColour;
			}
			else
			{
				playerStubbleColour = Player.Instance.Customisation.GetBaldStubbleColour();
			}

			stubbleMask = styleSet.m_hairStubbleMask;
			stubbleAmount = styleSet.m_hairStubbleAmount;
			stubbleColour = playerStubbleColour;
		}


        // Unlike the masks, warpaint mask and colour are re-read from customisation on every call,
        // even when m_warpaintMask is cached.
        var playerWarpaintColour = Player.Instance.Customisation.WarpaintColour;
        warpaintMask = Player.Instance.Customisation.GetWarpaintForIndex(Player.Instance.Customisation.Warpaint).WarpaintMask;

		Apply(blendMask, stubbleMask, warpaintMask, playerWarpaintColour, stubbleAmount, stubbleColour);
	}

	public void Apply(Texture2D a_blendMask, Texture2D a_stubbleMask, Texture2D a_warpaintMask, int a_warpaintColour, float a_stubbleAmount, Color a_stubbleColour)
	{
		if (m_block == null)
		{
			return;
		}

		// These Clear calls all run before any Set call, so a single null mask wipes every
		// property from earlier calls, and only the values written below remain on the block.
		if(a_blendMask == null)
		{
			m_blendMask = null;
			m_block.Clear();
		}

		if (a_stubbleMask == null)
		{
			m_stubbleMask = null;
			m_block.Clear();
		}

		if (a_warpaintMask == null)
		{
			m_warpaintMask = null;
			m_block.Clear();
		}

        if(a_blendMask != null)
        {
            m_blendMask = a_blendMask;
            m_block.SetTexture("_HairOcclusion", a_blendMask);
            m_block.SetFloat("_HairOcclusionAmount", m_hairOcclusionAmount);
		}

		if (a_stubbleMask != null)
		{
			m_stubbleMask = a_stubbleMask;
			m_block.SetTexture("_StubbleMask", a_stubbleMask);
		}

		if (a_warpaintMask != null)
		{
			m_warpaintMask = a_warpaintMask;
			m_block.SetTexture("_FacePaintMask", a_warpaintMask);
            
            var colour = Player.Instance.Customisation.GetWarpaintColourForIndex(a_warpaintColour);
            colour.UpdateMaterial(m_block);
		}

		// Stubble amount and colour are cached and written on every call, whether or not a stubble
		// mask was given.
		m_stubbleAmount = a_stubbleAmount;
		m_stubbleColour = a_stubbleColour;
		m_block.SetFloat("_StubbleAmount", a_stubbleAmount);
		m_block.SetColor("_StubbleColor", a_stubbleColour);

		// Changes to m_block only reach the renderer when the block is assigned here.
		m_renderer.SetPropertyBlock(m_block);
	}
}
