/*
 * Represents one navigation tab backed by a UISelectable: it relays the selectable's hover and
 * select callbacks as its own events carrying the tab, shows either an icon or a locked icon, and
 * toggles a notification marker.
 */
using UnityEngine;

public class UINavTab : MonoBehaviour
{
	public delegate void TabDelegate(UINavTab a_tab);

	public delegate void TabHoverDelegate(UINavTab a_tab, bool a_hover);

	[SerializeField]
	protected UISprite m_icon;

	[SerializeField]
	private UISprite m_lockedIcon;

	[SerializeField]
	protected UISprite m_background;

	[SerializeField]
	private UISelectable m_selectable;

	[SerializeField]
	private GameObject m_notificationIcon;

	public TabDelegate OnSelectEvent;

	public TabHoverDelegate OnHoverEvent;

	public UISelectable Selectable
	{
		get
		{
			return this.m_selectable;
		}
	}

	public virtual bool Locked
	{
		get
		{
			return false;
		}
	}

	public UISprite Icon
	{
		get
		{
			return this.m_icon;
		}
	}

	public bool DisplayNotificationPing
	{
		set
		{
			if (this.m_notificationIcon != null)
			{
				this.m_notificationIcon.gameObject.SetActive(value);
			}
		}
	}

	private void Awake()
	{
		if (this.m_notificationIcon != null)
		{
			this.m_notificationIcon.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The hover handler is added in Start and removed in OnDestroy, so m_selectable must be
	/// assigned for both.
	/// </summary>
	private void Start()
	{
		this.Selectable.OnHoverEvent += OnHovered;
	}

	private void OnDestroy()
	{
		this.Selectable.OnHoverEvent -= OnHovered;
	}

	public virtual void Set()
	{
		// Selection reaches OnSelected only after Set installs it as the selectable's action; an
		// override that skips this base call leaves selection unhandled.
		this.Selectable.SelectAction = OnSelected;
	}

	protected void SetSprite(string a_sprite)
	{
		// Locked tabs hide the main icon and ignore a_sprite; Locked is false in this class, so
		// only a subclass can reach this path.
		if (this.Locked)
		{
			this.m_icon.enabled = false;
			if (this.m_lockedIcon != null)
			{
				this.m_lockedIcon.enabled = true;
			}
		}
		else
		{
			this.m_icon.spriteName = a_sprite;
			this.m_icon.enabled = true;
			if (this.m_lockedIcon != null)
			{
				this.m_lockedIcon.enabled = false;
			}
		}
	}

	protected virtual void OnSelected(UISelectable a_selectable)
	{
		// A locked tab swallows selection without raising OnSelectEvent.
		if (!this.Locked && this.OnSelectEvent != null)
		{
			this.OnSelectEvent(this);
		}
	}

	protected virtual void OnHovered(UISelectable a_selectable, bool a_hover)
	{
		if (this.OnHoverEvent != null)
		{
			this.OnHoverEvent(this, a_hover);
		}
	}

	public void SetTransitionDelay(float a_delay)
	{
		// Applies the same show delay to every IMenuTween on this GameObject.
		IMenuTween[] components = GetComponents<IMenuTween>();
		IMenuTween[] array = components;
		foreach (IMenuTween iMenuTween in array)
		{
			iMenuTween.ShowDelay = a_delay;
		}
	}
}
