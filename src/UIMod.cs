/*
 * Drives one row of a mod list: it shows a mod's title and preview image, whether it is in the
 * profile, and a status icon, and it forwards row actions to a shared UIModConfig. Init must run
 * after Awake and before any other call, because it stores the config and mod that the setters and
 * handlers read. The mod's load events switch the status between loading, warning and normal.
 * SetNeighbours links the rows for up and down navigation, and SelectRow shows or hides the
 * reorder and inspect controls when the row gains or loses selection. Hovering any of the row's
 * selectables raises OnRowHovered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using InControl;
using Fentera;
using UnityEngine;

using Fentera.Platform;


public class UIMod : MonoBehaviour
{
	/// <summary>
	/// Raised with this row when the hovered object is one of the row's own selectables, including
	/// the move and inspect buttons.
	/// </summary>
	public event Action<UIMod> OnRowHovered;

	[SerializeField] private UILabel m_title;
	
	[SerializeField] private UISprite m_on;

	[SerializeField] private UISelectable m_moveUp;
	[SerializeField] private UISelectable m_moveDown;
	[SerializeField] private UISelectable m_inspect;

	[SerializeField] private float m_loadingRotateSpeed = 180.0f;

	[SerializeField] private GameObject m_selected;

	[SerializeField] private GameObject m_box1;
	[SerializeField] private GameObject m_box2;

	[SerializeField] private UISprite m_warning;
	[SerializeField] private UISprite m_loading;

	[SerializeField] private UITexture m_iconTexture;

	private UIModConfig m_config;
	private UIModStatus m_status;

	private Mod m_mod;

	/// <summary>
	/// Target edge length for the preview image, read in Awake from the icon's width before
	/// FitTexture changes that width.
	/// </summary>
	private int m_imageSize;

	public Mod Mod { get { return m_mod; } }

	public UISelectable Selectable { get { return GetComponent<UISelectable>(); } }

	/// <summary>
	/// The row body followed by its three buttons; OnSelected uses this set to decide whether the
	/// hover belongs to this row.
	/// </summary>
	public IEnumerable<UISelectable> AllSelectables
	{
		get
		{
			yield return this.Selectable;
			yield return m_moveUp;
			yield return m_moveDown;
			yield return m_inspect;
		}
	}

	/// <summary>
	/// The check sprite's visibility is the only storage for this flag. The select prompt shows the
	/// opposite action, so a row that is off offers the "on" text.
	/// </summary>
	public bool InProfile
	{
		get { return m_on.enabled; }
		set
		{
			m_on.enabled = value;

			var panel = Selectable;
			panel.SelectContextText = !value ? m_config.ModOnString : m_config.ModOffString;
		}
	}

	/// <summary>
	/// Box1 is shown only when neither the warning nor the loading sprite is visible, and box2 is
	/// always its opposite. None therefore shows box1, and Warning or Loading shows box2.
	/// </summary>
	public UIModStatus Status
	{
		set
		{
			m_status = value;

			m_warning.enabled = (m_status == UIModStatus.Warning);
			m_loading.enabled = (m_status == UIModStatus.Loading);

			m_box1.SetActive(!m_warning.enabled && !m_loading.enabled);
			m_box2.SetActive(!m_box1.activeSelf);
		}
		
	}
	
	private void Awake()
	{
		// Captured before Init calls FitTexture, so a later resize does not change the reference
		// size.
		m_imageSize = m_iconTexture.width;

		var component = Selectable;
		component.OnHoverEvent += OnSelected;

		m_moveUp.OnHoverEvent += OnSelected;
		m_moveDown.OnHoverEvent += OnSelected;
		m_inspect.OnHoverEvent += OnSelected;

		// All row controls start hidden; SelectRow reveals them when the row is selected.
		m_moveUp.gameObject.SetActive(false);
		m_moveDown.gameObject.SetActive(false);
		m_selected.SetActive(false);
		m_inspect.gameObject.SetActive(false);
	}

	private void OnDisable()
	{
		// Unity's bool conversion skips the case where Init never ran or the mod object was
		// destroyed.
		if (m_mod)
		{
			m_mod.OnBeginLoad -= OnBeginLoadAssets;
			m_mod.OnCompleteLoad -= OnCompleteLoadAssets;
		}
	}

	private void Update()
	{
		if (m_loading.enabled)
		{
			// Spins the loading icon around Z at a rate set in degrees per second, so the default
			// of 180 makes a half turn each second.
			m_loading.transform.Rotate(0, 0, m_loadingRotateSpeed * Time.deltaTime);
		}
	}

	public void Init(UIModConfig a_config, Mod a_mod)
	{
		this.name = a_mod.ModName;
		m_config = a_config;
		m_mod = a_mod;

		m_mod.OnBeginLoad += OnBeginLoadAssets;
		m_mod.OnCompleteLoad += OnCompleteLoadAssets;

		UIUtils.SetLabelText(m_title, m_mod.Title, m_mod.StringLibrary);
		FitTexture(m_mod.PreviewImage);

		var selectable = Selectable;
		selectable.SelectAction = OnToggle;
		m_moveUp.SelectAction = OnMoveUp;
		m_moveDown.SelectAction = OnMoveDown;
		m_inspect.SelectAction = OnInspect;

		// Clears any warning or loading icon left over from earlier use of this row.
		Status = UIModStatus.None;
	}

	/// <summary>
	/// Links this row's body to its neighbours in both directions, so the neighbours' links point
	/// back at this row. A move button is enabled only when the neighbour it would swap with is in
	/// the profile, and a missing neighbour disables it.
	/// </summary>
	public void SetNeighbours(UIMod a_previousMod, UIMod a_nextMod)
	{
		var selectable = this.Selectable;

		if (a_previousMod != null)
		{
			var previousSelectable = a_previousMod.Selectable;

			previousSelectable.selectOnDown = selectable;
			selectable.selectOnUp = previousSelectable;

			m_moveUp.selectOnUp = previousSelectable;
			m_moveUp.IsEnabled = a_previousMod.InProfile;
		}
		else
		{
			selectable.selectOnUp = null;
			m_moveUp.selectOnUp = null;
			m_moveUp.IsEnabled = false;
		}

		if (a_nextMod != null)
		{
			var nextSelectable = a_nextMod.Selectable;

			nextSelectable.selectOnUp = selectable;
			selectable.selectOnDown = nextSelectable;

			m_moveDown.selectOnDown = nextSelectable;
			m_moveDown.IsEnabled = a_nextMod.InProfile;
		}
		else
		{
			selectable.selectOnDown = null;
			m_moveDown.selectOnDown = null;
			m_moveDown.IsEnabled = false;
		}

		m_moveUp.GetComponent<Collider>().enabled = m_moveUp.enabled;
		m_moveDown.GetComponent<Collider>().enabled = m_moveDown.enabled;
	}

	private void OnBeginLoadAssets()
	{
		Status = UIModStatus.Loading;
	}

	private void OnCompleteLoadAssets()
	{
		// A mod counts as invalid when it was built for a different revision than the running
		// build, or when it is flagged as error, conflict or missing.
		bool invalid = m_mod.SVNBuild != BuildStampManager.Instance.Stamp.SvnRevision
						|| m_mod.Error
						|| m_mod.Conflict
						|| m_mod.Missing;

		// The warning is shown only for mods in the profile, so an invalid mod that is turned off
		// shows no icon.
		Status = InProfile && invalid ? UIModStatus.Warning : UIModStatus.None;
	}

	public void SelectRow(bool a_isSelected)
	{
		if (a_isSelected)
		{
			// Reordering applies only to mods in the profile, and at least one direction must be
			// available.
			bool canReorder = (InProfile && (m_moveUp.enabled || m_moveDown.enabled));

			m_moveUp.gameObject.SetActive(canReorder);
			m_moveDown.gameObject.SetActive(canReorder);
			m_selected.SetActive(true);

			// A controller has no pointer to reach the inspect button, so inspect goes to the nav
			// bar's F2 slot. If inspection is already open, it follows the selection, and the list
			// scrolls to keep this row in view.
			if (Fentera.InputManager.ActiveDeviceClass == InputDeviceClass.Controller)
			{
				SelectionNavBar navBar = UI2D.Instance.PrimaryNavBar;
				NavBarButton.Data f2Data = new NavBarButton.Data() { Action = OnInspect, Text = m_config.ModInspectString, AlternateInputButton = InputButton.Inspect };
				navBar.SetF2Button(f2Data);

				if (m_config.Inspecting)
				{
					m_config.Inspect(this);
				}

				m_config.ScrollTo(this);
			}
			else
			{
				m_inspect.gameObject.SetActive(true);
			}
		}
		else
		{
			SelectionNavBar navBar = UI2D.Instance.PrimaryNavBar;
			navBar.ClearF2Button();

			m_moveUp.gameObject.SetActive(false);
			m_moveDown.gameObject.SetActive(false);
			m_selected.SetActive(false);
			m_inspect.gameObject.SetActive(false);
		}
	}

	private void OnSelected(UISelectable a_selectable, bool a_selected)
	{
		var selection = a_selectable.Selection.HoveredObject;

		if (a_selectable && AllSelectables.Contains(selection) && OnRowHovered != null)
		{
			OnRowHovered(this);
		}
	}

	private void OnToggle(UISelectable a_selectable)
	{
		m_config.Toggle(this);
		OnSelected(a_selectable, true);
	}

	/// <summary>
	/// If the move-up button reports itself disabled after the move, hover goes back to the row
	/// body so focus does not stay on a button that cannot be used.
	/// </summary>
	private void OnMoveUp(UISelectable a_selectable)
	{
		m_config.MoveUp(this);
		OnSelected(a_selectable, true);
		if (!a_selectable.IsEnabled)
		{
			var selectable = this.Selectable;
			UISelection.TryHover(selectable);
		}
	}

	private void OnMoveDown(UISelectable a_selectable)
	{
		m_config.MoveDown(this);
		OnSelected(a_selectable, true);
		if (!a_selectable.IsEnabled)
		{
			var selectable = this.Selectable;
			UISelection.TryHover(selectable);
		}
	}

	private void OnInspect(UISelectable a_selectable)
	{
		m_config.Inspect(this);
	}


	/// <summary>
	/// Fits the longer side of the image to m_imageSize and keeps the aspect ratio. For example, a
	/// 400x200 image with a size of 100 gives scale 4 and a 100x50 icon. A square image or a null
	/// texture leaves the widget size unchanged.
	/// </summary>
	private void FitTexture(Texture2D a_texture)
	{
		m_iconTexture.mainTexture = a_texture;

		if (a_texture != null)
		{
			int width = a_texture.width;
			int height = a_texture.height;

			if (width > height)
			{
				float scale = width * 1.0f / m_imageSize;
				m_iconTexture.width = m_imageSize;
				m_iconTexture.height = (int)(height / scale);
			}
			else if (height > width)
			{
				float scale = height * 1.0f / m_imageSize;
				m_iconTexture.width = (int)(width / scale);
				m_iconTexture.height = m_imageSize;
			}
		}
	}
}
