using UnityEngine;

// A radial stat of the combat HUD (health, weapon, bash, artifact): a label with the current value and an
// overlay sprite that fills to the stat's ratio, easing towards it. It fades out while the stat cannot be used.
public abstract class PlayerRadialStatUI : MonoBehaviour
{
	[SerializeField]
	private UILabel m_currentLabel;

	[SerializeField]
	private UISprite m_overlaySprite;

	[SerializeField]
	private float m_fillSpeed = 2f;

	[SerializeField]
	private float m_fadedAlpha = 0.3f;

	private float m_smoothRatio;

	private bool m_faded;

	protected UILabel CurrentLabel
	{
		get { return m_currentLabel; }
	}

	protected UISprite OverlaySprite
	{
		get { return m_overlaySprite; }
	}

	protected abstract bool CanUpdate { get; }

	protected abstract string CurrentString { get; }

	protected abstract string TotalString { get; }

	protected abstract float CalculateRatio();

	public virtual void Init()
	{
	}

	public virtual void PostCombatCleanup()
	{
	}

	protected virtual void OnUpdate()
	{
	}

	private void Update()
	{
		// Nothing runs, not even OnUpdate, while the stat cannot be updated.
		if (!CanUpdate)
		{
			return;
		}

		OnUpdate();

		float ratio = CalculateRatio();
		// Eases the shown fill at m_fillSpeed per second. With the default 2, going from 0 to 1
		// takes half a second.
		m_smoothRatio = Mathf.MoveTowards(m_smoothRatio, ratio, m_fillSpeed * Time.deltaTime);
		// Subclasses get both the exact and the eased ratio; the default fill uses only the eased
		// one.
		UpdateRatio(ratio, m_smoothRatio);

		// The label text is written only while the label is enabled.
		if (m_currentLabel.enabled)
		{
			m_currentLabel.text = CurrentString;
		}
	}

	protected virtual void UpdateRatio(float a_value, float a_smoothValue)
	{
		m_overlaySprite.fillAmount = a_smoothValue;
	}

	protected void Show()
	{
		m_faded = false;
		RefreshVisibility();
	}

	protected void Fade(bool a_instant)
	{
		m_faded = true;
		RefreshVisibility();
	}

	/// <summary>
	/// Fading only lowers the overlay's alpha; the label keeps its look.
	/// </summary>
	protected void RefreshVisibility()
	{
		m_overlaySprite.alpha = m_faded ? m_fadedAlpha : 1f;
	}

	protected void PlayTweens(UITweener[] a_tweens, bool a_reverse)
	{
		for (int i = 0; i < a_tweens.Length; i++)
		{
			a_tweens[i].ResetToBeginning();
			a_tweens[i].Play(!a_reverse);
		}
	}

	protected void StopTweens(UITweener[] a_tweens)
	{
		for (int i = 0; i < a_tweens.Length; i++)
		{
			a_tweens[i].enabled = false;
		}
	}

	// Pulses the sprites' alpha between two values, back and forth, while on; puts them back at the first when off
	protected void ToggleRepeatingChargeGoTween(UISprite[] a_sprites, bool a_on, float a_fromAlpha, float a_toAlpha, float a_delay, float a_duration)
	{
		for (int i = 0; i < a_sprites.Length; i++)
		{
			UISprite sprite = a_sprites[i];
			// Earlier tweens are killed first so that repeated toggles don't stack pulses.
			Go.killAllTweensWithTarget(sprite);
			sprite.alpha = a_fromAlpha;
			if (a_on)
			{
				// Iterations of -1 loop without end; PingPong runs from the first alpha to the
				// second and back.
				Go.to(sprite, a_duration, new GoTweenConfig().floatProp("alpha", a_toAlpha).setDelay(a_delay).setIterations(-1, GoLoopType.PingPong));
			}
		}
	}
}
