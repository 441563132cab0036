/*
 * Shows one mod's title, version, preview image and description in a scrollable panel. Init builds
 * the description: a version-mismatch warning when the mod's SVNBuild is lower than the current
 * build's SvnRevision, then error, conflict and missing warnings, then the mod's own text,
 * localised at the end. While enabled, the active device's right stick scrolls the panel every
 * frame.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using Fentera;
using UnityEngine;
using InControl;

public class UIModInfo : MonoBehaviour {

	#region Member Variables

	[SerializeField] private UIScrollView m_scrollView;
	/// <summary>
	/// Multiplier on the right stick's Y value; each frame the scroll amount is that value times
	/// this speed.
	/// </summary>
	[SerializeField] private float m_scrollSpeed;
	[SerializeField] private UILabel m_title;
	[SerializeField] private UILabel m_version;
	[SerializeField] private UILabel m_description;
	[SerializeField] private UITexture m_previewImage;
	[SerializeField] private StringLink m_versionMismatchString;
	[SerializeField] private StringLink m_errorString;
	[SerializeField] private StringLink m_conflictString;
	[SerializeField] private StringLink m_missingString;
	[SerializeField] private string m_warningColourSchemeKey;

	private UIModConfig m_config;
	private Mod m_mod;

	#endregion

	#region Getters / Setters

	public UISelectable Selectable { get { return GetComponent<UISelectable>(); } }
	public Mod Mod { get { return m_mod; } }

	#endregion

	#region MonoBehaviour Functions

	private void Update() {
		// Reads the device every frame, so the stick scrolls whenever this component is enabled.
		InputDevice inputDevice = InControl.InputManager.ActiveDevice;
		if(inputDevice != null) {
			float stick = inputDevice.RightStick.Y;
			if(stick != 0) {
				m_scrollView.Scroll(stick * m_scrollSpeed);
			}
		}
	}

	#endregion

	#region Display Functions

	public void Init(UIModConfig a_config, Mod a_mod) {
		// Scroll position is reset before the content changes, after it, and again one frame later
		// in WaitThenUpdate.
		m_scrollView.ResetPosition();

		m_config = a_config;
		m_mod = a_mod;

		UIUtils.SetLabelText(m_title, m_mod.Title, m_mod.StringLibrary);
		m_version.text = m_mod.Version;

		UILocalize d = m_description.GetComponent<UILocalize>();
		// Clears the previous mod's text so warnings and description don't pile up across Init
		// calls.
		d.Clear();

		BuildStamp stamp = BuildStampManager.Instance.Stamp;
		if(a_mod.SVNBuild < stamp.SvnRevision) {
			// Passes the build's version and the mod's version as parameters to the warning text.
			d.Append(m_versionMismatchString, null, m_warningColourSchemeKey, new StringParam(stamp.BuildVersion), new StringParam(a_mod.Version));
		}

		if(a_mod.Error) {
			d.Append(m_errorString, null, m_warningColourSchemeKey);
		}

		if(a_mod.Conflict) {
			d.Append(m_conflictString, null, m_warningColourSchemeKey);
		}

		if(a_mod.Missing) {
			d.Append(m_missingString, null, m_warningColourSchemeKey);
		}

		// Appended after the warnings, so warnings always appear first.
		d.Append(m_mod.Description, m_mod.StringLibrary);

		d.Localize();
		if(m_previewImage != null) {
			m_previewImage.mainTexture = m_mod.PreviewImage;
		}

		m_scrollView.ResetPosition();
		StartCoroutine(WaitThenUpdate());
	}

	private IEnumerator WaitThenUpdate() {
		yield return null;
		m_scrollView.ResetPosition();
	}


	#endregion

	#region Callback Handlers

	private void OnBack(UISelectable a_selectable) {
		// Relies on m_config, which only Init sets.
		m_config.CloseInspect();
	}

	#endregion

}
