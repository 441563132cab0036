/*
 * Photo-shoot tool that reads customisation values from serialized fields and applies them to a
 * CustomisedModelDisplay on the same object. Once the display reports it is initialised, the
 * values are applied and the animator's clips are cached. Setting m_refresh reapplies the values
 * on the next frame. Each frame the animator is disabled, and the selected clip is sampled at a
 * fixed time, so a pose can be held.
 */
using UnityEngine;

public class CustomisationPhotoShoot : MonoBehaviour
{
	[SerializeField]
	private PlayerGender m_gender;

	[SerializeField]
	private PlayerEthnicity m_ethnicity;

	[SerializeField]
	private int m_style;

	[SerializeField]
	private int m_colour;

	[SerializeField]
	private int m_hairColour;

	[SerializeField]
	private int m_sigil;

	[SerializeField]
	private int m_warpaint;

	[SerializeField]
	private int m_warpaintColour;

	[SerializeField]
	private bool m_refresh;

	[SerializeField]
	private float m_animationTime;

	[SerializeField]
	private int m_animationClip;

	[SerializeField]
	private string m_animationClipName;

	private CustomisedModelDisplay m_model;

	public AnimationClip[] AnimationClips { get; private set; }

	private void Start()
	{
		this.m_model = base.GetComponent<CustomisedModelDisplay>();
		// Subscribes before Init so the initialised event is not missed if Init raises it at once.
		this.m_model.OnInitialised += this.HandleOnInitialised;
		this.m_model.Init();
	}

	private void Update()
	{
		if (this.m_refresh)
		{
			this.SetChar();
			// Reset so the values are applied once per toggle.
			this.m_refresh = false;
		}
		this.ProcessAnimations();
	}

	private void HandleOnInitialised()
	{
		this.SetChar();
		this.InitAnimator();
	}

	private void InitAnimator()
	{
		Animator animator = this.m_model.CurrentModel.Animator;
		if (animator != null)
		{
			if (animator.runtimeAnimatorController != null)
			{
				this.AnimationClips = animator.runtimeAnimatorController.animationClips;
			}
		}
	}

	private void ProcessAnimations()
	{
		if (this.m_model.CurrentModel == null)
		{
			return;
		}
		Animator animator = this.m_model.CurrentModel.Animator;
		if (animator == null || animator.runtimeAnimatorController == null || this.AnimationClips.Length == 0)
		{
			return;
		}
		// Disabled so the animator does not overwrite the sampled pose.
		animator.enabled = false;
		// The clip index and time are clamped and the index is written back; for example, index 5
		// with 3 clips becomes 2.
		this.m_animationClip = Mathf.Clamp(this.m_animationClip, 0, this.AnimationClips.Length - 1);
		float time = Mathf.Clamp(this.m_animationTime, 0f, this.AnimationClips[this.m_animationClip].length);
		// Written back so the chosen clip's name shows in the Inspector.
		this.m_animationClipName = this.AnimationClips[this.m_animationClip].name;
		this.AnimationClips[this.m_animationClip].SampleAnimation(animator.gameObject, time);
	}

	private void SetChar()
	{
		CustomisationValues customisationValues = new CustomisationValues();
		// Starts from the current values, then overrides every type set in the fields.
		customisationValues.SetToCurrentValues();
		customisationValues.SetValue(CustomisationCard.CustomisationType.Gender, (int)this.m_gender);
		customisationValues.SetValue(CustomisationCard.CustomisationType.Origin, (int)this.m_ethnicity);
		customisationValues.SetValue(CustomisationCard.CustomisationType.Style, this.m_style);
		customisationValues.SetValue(CustomisationCard.CustomisationType.Colour, this.m_colour);
		customisationValues.SetValue(CustomisationCard.CustomisationType.HairColour, this.m_hairColour);
		customisationValues.SetValue(CustomisationCard.CustomisationType.Sigil, this.m_sigil);
		customisationValues.SetValue(CustomisationCard.CustomisationType.Warpaint, this.m_warpaint);
		customisationValues.SetValue(CustomisationCard.CustomisationType.WarpaintColour, this.m_warpaintColour);
		this.m_model.UpdateModels(customisationValues);
	}
}
