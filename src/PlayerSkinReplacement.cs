/*
 * Registers this object with the PlayerSkin on its owning model as the replacement for one
 * category. In Start it records its current parent as its home container. It finds the model from
 * a Controller, or else an AnimatedProp, returned by ObjectUtils.GetParent, then applies itself.
 * Clear passes the matching skin group to PlayerSkin.Clear, which calls ResetReplacement to
 * restore the recorded parent.
 */
using System;
using UnityEngine;

public class PlayerSkinReplacement : MonoBehaviour 
{
	public enum Category
	{
		Body,
		Head,
		Helm,
		Hood
	}

	[SerializeField]
	private Category m_category;

	private Renderer[] m_renderers;

	private PlayerSkin m_playerSkin;
	public Renderer[] Renderers { get { return m_renderers; } }

	private Model m_parentModel;

	private Transform m_originalContainer;

	void Awake()
	{
		// Renderers are gathered in Awake, before Start applies the replacement and reparents this
		// object.
		m_renderers = GetComponentsInChildren<Renderer> ();
	}

	void Start()
	{
		// Must be captured before ApplySkinReplacement moves this object under the skin group's
		// Parent; ResetReplacement returns it here.
		m_originalContainer = transform.parent;
		m_parentModel = null;
		var controller = ObjectUtils.GetParent<Controller>(transform.parent);
		if (controller != null)
		{
			m_parentModel = controller.Model;
		}
		else
		{
			var animatedProp = ObjectUtils.GetParent<AnimatedProp>(transform.parent);
			if (animatedProp != null)
			{
				m_parentModel = animatedProp.Model;
			}
		}

		ApplySkinReplacement ();
	}

	public void ApplySkinReplacement()
	{
		if (m_parentModel != null)
		{
			// If the model has no PlayerSkin, Apply receives null and does nothing, but a head
			// replacement still rebinds the Animator.
			m_playerSkin = m_parentModel.GetComponent<PlayerSkin>();

			Apply(m_playerSkin);

			if (m_category == Category.Head && m_parentModel.Animator != null)
			{
				// Head replacements change the model's bone hierarchy, so the Animator is rebound
				// to the new transforms.
				m_parentModel.Animator.Rebind();
			}
		}
	}

    public void Apply(PlayerSkin a_playerSkin)
    {
        if(a_playerSkin != null)
        {
            switch(m_category)
            {
			case Category.Body:
				a_playerSkin.SetBodyReplacement(this);
				break;
            case Category.Head:
                a_playerSkin.SetHeadReplacement(this);
                break;
            case Category.Helm:
                a_playerSkin.SetHelmReplacement(this);
                break;
            case Category.Hood:
                a_playerSkin.SetHoodReplacement(this);
                break;
            default:
                throw new System.NotSupportedException();
            }
        }
    }

	public void Clear(PlayerSkin a_playerSkin)
	{
		PlayerSkin.SkinGroup skinGroup;

		switch (m_category)
		{
		case Category.Body:
			skinGroup = a_playerSkin.BodySkinGroup;
			break;
		case Category.Head:
			skinGroup = a_playerSkin.HeadSkinGroup;
			break;
		case Category.Helm:
			skinGroup = a_playerSkin.HelmSkinGroup;
			break;
		case Category.Hood:
			skinGroup = a_playerSkin.HoodSkinGroup;
			break;
		default:
			throw new System.NotSupportedException();
		}


		// PlayerSkin.Clear does nothing unless this object is currently held in one of its slots.
		a_playerSkin.Clear(skinGroup, this);
	}

	public void ResetReplacement()
	{
		transform.parent = m_originalContainer;
	}
}
