/*
 * Drives an equipment card's ability border, wave and counter each frame from the state of the
 * card's ability. SetCard caches the card, resets the counter and display, and subscribes to the
 * ability's fail event, which OnFree removes again. Update shows or hides the border, refreshes
 * the counter only when the quantity changes, and turns the ability's hit counters into a fill
 * value. When that value crosses its thresholds, the start, stop and first-fill transitions launch
 * Go tweens on the card's shine colour, the border and wave emission colours, and the card's
 * scale. Each kind of tween has its own field, so a new pulse can end the previous one first.
 */
using UnityEngine;

public class AbilityCardTemplateComponent : CardTemplateComponent
{
	[SerializeField]
	private MeshRenderer m_abilityBorder;

	[SerializeField]
	private MeshRenderer m_abilityWave;

	[SerializeField]
	private Vector2 m_borderTextureOffset = new Vector2(0.1f, 0.5f);

	[SerializeField]
	private Vector2 m_waveTextureOffset = new Vector2(0f, 1f);

	[SerializeField]
	private float m_pulseDuration = 1f;

	[SerializeField]
	private float m_pulseScale = 1.3f;

	[SerializeField]
	private float m_waveInterval = 3.5f;

	[SerializeField]
	private Color m_clearColor;

	[SerializeField]
	private Color m_darkColor;

	[SerializeField]
	private Color m_failColor;

	[SerializeField]
	private Color m_readyColor;

	[SerializeField]
	private Color m_useColor;

	[SerializeField]
	private AbilityDisplay m_abilityDisplay;

	[SerializeField]
	private UILabel m_counterLabel;

	private EquipmentCard m_equipmentCard;

	private CardTemplate m_cardTemplate;

	private GoTween m_abilityClearTween;

	private GoTween m_abilityDarkTween;

	private GoTween m_abilityFailTween;

	private GoTween m_abilityCardTween;

	private GoTween m_abilityReadyTween;

	private GoTweenChain m_abilityUseTween;

	private GoTween m_waveReadyTween;

	private GoTweenChain m_waveUseTween;

	private bool m_isShowing;

	private float m_waveTimer;

	/// <summary>
	/// -1 means no fill has been applied yet, so any other first fill counts as a change and sets
	/// the border offset. Because -1 is below 1, a first fill between 0 and 1 does not run
	/// FirstFill, while a first fill of 1 or more runs StartFill.
	/// </summary>
	private float m_lastFill = -1f;

	/// <summary>
	/// SetCard sets this back to -1. A quantity of -1 then matches it and is skipped, which leaves
	/// the label hidden and the display as Reset left it.
	/// </summary>
	private int m_lastQuantity = -1;

	public override void SetCard(Card a_card)
	{
		m_lastQuantity = -1;
		m_counterLabel.gameObject.SetActive(false);
		m_abilityDisplay.Reset();
		m_cardTemplate = a_card.CardTemplate;
		m_equipmentCard = (a_card as EquipmentCard);
		// The handler is added here and removed in OnFree with the same card, so every SetCard
		// needs a matching Free.
		if (m_equipmentCard != null && m_equipmentCard.Ability != null)
		{
			m_equipmentCard.Ability.OnFail += OnAbilityFail;
		}
	}

	protected override void OnFree(Card a_card)
	{
		EquipmentCard equipmentCard = a_card as EquipmentCard;
		if (equipmentCard != null && equipmentCard.Ability != null)
		{
			equipmentCard.Ability.OnFail -= OnAbilityFail;
		}
	}

	/// <summary>
	/// Runs every frame, so all work below is gated by change checks (quantity, fill, m_isShowing)
	/// to avoid reapplying the same state.
	/// </summary>
	private void Update()
	{
		if (m_equipmentCard != null && m_equipmentCard.Ability != null)
		{
			Ability ability = m_equipmentCard.Ability;
			SetQuantity(m_equipmentCard.ArtifactQuantity, m_equipmentCard.CardData.Id);
			Show();
			// An ability that can't be paid for or has no charges left is drawn as spent: SetFill
			// then forces the fill to 0.
			bool a_isValid = ability.CanAfford && ability.AreChargesRemaining;
			SetFill(ability, a_isValid);
		}
		else
		{
			Hide();
		}
	}

	private void SetQuantity(int a_quantity, string a_cardId)
	{
		if (a_quantity != m_lastQuantity)
		{
			m_lastQuantity = a_quantity;
			if (a_quantity >= 0)
			{
				m_counterLabel.gameObject.SetActive(true);
				m_counterLabel.text = a_quantity.ToString();
			}
			else
			{
				m_counterLabel.gameObject.SetActive(false);
			}
			m_abilityDisplay.Set(a_quantity, a_cardId);
		}
	}

	private void SetFill(Ability a_ability, bool a_isValid)
	{
		if (!(m_abilityBorder != null) || !(m_abilityWave != null))
		{
			return;
		}
		// Counts are relative to the last use. Example: last use at 10, current 13, target 14
		// gives 3 hits since use and 4 to the target.
		int hitsSinceUse = a_ability.CurrentAttackHitCounter - a_ability.AttackHitCounterOnLastUse;
		int hitsToTarget = a_ability.NextAttackHitCounterTarget - a_ability.AttackHitCounterOnLastUse;
		// When valid, fill runs from 1 just after use down to 0 at the target; the example above
		// gives 1 - 3/4 = 0.25. When not valid, the numerator equals the denominator, so fill is
		// 0.
		float fill = 1f - (float)(a_isValid ? hitsSinceUse : hitsToTarget) / (float)hitsToTarget;
		if (fill != m_lastFill)
		{
			// Leaving a full border for a partial one (1 → 0.25) is the first hit after use;
			// reaching 1 from below is a fresh use; exactly 0 is the target reached or an invalid
			// ability.
			if (fill > 0f && fill < 1f)
			{
				if (m_lastFill >= 1f)
				{
					FirstFill();
				}
			}
			else if (fill >= 1f && m_lastFill < 1f)
			{
				StartFill(a_isValid);
			}
			else if (fill == 0f)
			{
				StopFill();
			}
			// A fill above 1 is drawn as an empty border.
			float borderFill = (!(fill > 1f)) ? fill : 0f;
			// Fill 1 maps to the x offset and fill 0 maps to the y offset. With the defaults (0.1,
			// 0.5) and a fill of 0.25, the offset is Lerp(0.1, 0.5, 0.75) = 0.4.
			float borderOffset = Mathf.Lerp(m_borderTextureOffset.x, m_borderTextureOffset.y, 1f - borderFill);
			// Renderer.material gives this renderer its own material instance, so the offset
			// doesn't change other cards sharing the asset.
			Material material = m_abilityBorder.material;
			material.SetTextureOffset("_MainTex", new Vector2(borderOffset, 0f));
			m_lastFill = fill;
		}
		// The wave only advances while the border isn't full. At a fill of 1 or more, t is 0 and
		// the wave rests at the y offset.
		float waveTime = 0f;
		if (fill < 1f)
		{
			m_waveTimer += Time.deltaTime;
			waveTime = m_waveTimer;
			// At the interval the wave is drawn at its end position for one frame, then the timer
			// restarts. With an interval of 3.5 and offsets (0, 1), the offset is 0.5 after 1.75
			// s.
			if (waveTime >= m_waveInterval)
			{
				waveTime = m_waveInterval;
				m_waveTimer = 0f;
			}
		}
		float t = waveTime / m_waveInterval;
		float x = Mathf.Lerp(m_waveTextureOffset.x, m_waveTextureOffset.y, 1f - t);
		Material material2 = m_abilityWave.material;
		material2.SetTextureOffset("_MainTex", new Vector2(x, 0f));
	}

	/// <summary>
	/// Activates only the border; the wave object is switched on later by FirstFill. Hide turns
	/// both off.
	/// </summary>
	private void Show()
	{
		if (!m_isShowing)
		{
			m_isShowing = true;
			if (m_abilityBorder != null)
			{
				m_abilityBorder.gameObject.SetActive(true);
				Material material = m_abilityBorder.material;
				// 4000 is Unity's Overlay queue value, which draws the border after the regular
				// geometry queues.
				if (material.renderQueue != 4000)
				{
					material.renderQueue = 4000;
				}
			}
		}
	}

	private void Hide()
	{
		if (m_isShowing)
		{
			m_isShowing = false;
			if (m_abilityBorder != null)
			{
				m_abilityBorder.gameObject.SetActive(false);
			}
			if (m_abilityWave != null)
			{
				m_abilityWave.gameObject.SetActive(false);
			}
		}
	}

	private void OnAbilityFail(Ability a_ability)
	{
		PulseFail();
	}

	/// <summary>
	/// The scale pulse only plays for a valid ability. The use-colour chain and the dark shine
	/// always play.
	/// </summary>
	private void StartFill(bool a_isValid)
	{
		if (a_isValid)
		{
			PulseCard();
		}
		PulseUse(a_isValid);
		PulseDark();
	}

	private void StopFill()
	{
		PulseCard();
		PulseReady();
		PulseClear();
	}

	/// <summary>
	/// Restarts the wave from its beginning and stops the border's ready and use tweens, so the use
	/// tint set below isn't overwritten. The wave is only made visible here, on the first hit after
	/// a use.
	/// </summary>
	private void FirstFill()
	{
		m_waveTimer = 0f;
		if (m_abilityReadyTween != null)
		{
			m_abilityReadyTween.destroy();
		}
		if (m_abilityUseTween != null)
		{
			m_abilityUseTween.destroy();
		}
		m_abilityBorder.material.SetColor("_TintColor", m_useColor);
		m_abilityWave.material.SetColor("_TintColor", m_useColor);
		m_abilityWave.gameObject.SetActive(true);
	}

	/// <summary>
	/// The fail, clear and dark tweens all animate the card material's shine colour. Destroying all
	/// three leaves this tween as the only one driving it.
	/// </summary>
	private void PulseClear()
	{
		if (m_abilityFailTween != null)
		{
			m_abilityFailTween.destroy();
		}
		if (m_abilityClearTween != null)
		{
			m_abilityClearTween.destroy();
		}
		if (m_abilityDarkTween != null)
		{
			m_abilityDarkTween.destroy();
		}
		// CardMaterial is null when the template has no card mesh; then no shine tween is started.
		Material cardMaterial = m_cardTemplate.CardMaterial;
		if (cardMaterial != null)
		{
			m_abilityClearTween = Go.to(cardMaterial, m_pulseDuration, new GoTweenConfig().materialColor(m_clearColor, GoMaterialColorType.Shine).setEaseType(GoEaseType.SineInOut));
		}
	}

	private void PulseDark()
	{
		if (m_abilityFailTween != null)
		{
			m_abilityFailTween.destroy();
		}
		if (m_abilityClearTween != null)
		{
			m_abilityClearTween.destroy();
		}
		if (m_abilityDarkTween != null)
		{
			m_abilityDarkTween.destroy();
		}
		Material cardMaterial = m_cardTemplate.CardMaterial;
		if (cardMaterial != null)
		{
			m_abilityDarkTween = Go.to(cardMaterial, m_pulseDuration, new GoTweenConfig().materialColor(m_darkColor, GoMaterialColorType.Shine).setEaseType(GoEaseType.SineInOut));
		}
	}

	/// <summary>
	/// Running shine tweens are jumped to their end before they are destroyed, so their target
	/// colour is applied and the fail flash starts from it. The two ping-pong iterations go to the
	/// fail colour and back.
	/// </summary>
	private void PulseFail()
	{
		if (m_abilityFailTween != null && m_abilityFailTween.state == GoTweenState.Running)
		{
			m_abilityFailTween.goTo(m_abilityFailTween.totalDuration);
			m_abilityFailTween.destroy();
		}
		if (m_abilityClearTween != null && m_abilityClearTween.state == GoTweenState.Running)
		{
			m_abilityClearTween.goTo(m_abilityClearTween.totalDuration);
			m_abilityClearTween.destroy();
		}
		if (m_abilityDarkTween != null && m_abilityDarkTween.state == GoTweenState.Running)
		{
			m_abilityDarkTween.goTo(m_abilityDarkTween.totalDuration);
			m_abilityDarkTween.destroy();
		}
		Material cardMaterial = m_cardTemplate.CardMaterial;
		if (cardMaterial != null)
		{
			m_abilityFailTween = Go.to(cardMaterial, m_pulseDuration, new GoTweenConfig().materialColor(m_failColor, GoMaterialColorType.Shine).setEaseType(GoEaseType.SineInOut).setIterations(2, GoLoopType.PingPong));
		}
	}

	/// <summary>
	/// A pulse in progress is snapped to its end before a new one starts; after two ping-pong legs
	/// that end is the starting scale. Otherwise the next pulse would begin from a mid-pulse scale.
	/// </summary>
	private void PulseCard()
	{
		if (m_abilityCardTween != null)
		{
			m_abilityCardTween.goTo(m_abilityCardTween.totalDuration);
			m_abilityCardTween.destroy();
		}
		m_abilityCardTween = Go.to(base.transform, m_pulseDuration, new GoTweenConfig().scale(m_pulseScale).setEaseType(GoEaseType.SineInOut).setIterations(2, GoLoopType.PingPong));
	}

	private void PulseReady()
	{
		if (m_abilityReadyTween != null)
		{
			m_abilityReadyTween.destroy();
		}
		if (m_waveReadyTween != null)
		{
			m_waveReadyTween.destroy();
		}
		// The border and the wave each get their own tween on their own material, so their
		// emission colours move together.
		m_abilityReadyTween = PulseReadyTween(m_abilityBorder.material);
		m_waveReadyTween = PulseReadyTween(m_abilityWave.material);
	}

	private GoTween PulseReadyTween(Material a_material)
	{
		return Go.to(a_material, m_pulseDuration, new GoTweenConfig().materialColor(m_readyColor, GoMaterialColorType.Emission).setEaseType(GoEaseType.SineInOut));
	}

	private void PulseUse(bool a_isValid)
	{
		if (m_abilityUseTween != null)
		{
			m_abilityUseTween.destroy();
		}
		if (m_waveUseTween != null)
		{
			m_waveUseTween.destroy();
		}
		m_abilityUseTween = PulseUseTween(m_abilityBorder.material, a_isValid);
		m_waveUseTween = PulseUseTween(m_abilityWave.material, a_isValid);
	}

	/// <summary>
	/// For a valid ability the chain first goes to the use colour and then fades to that colour at
	/// zero alpha. For an invalid one, only the fade runs.
	/// </summary>
	private GoTweenChain PulseUseTween(Material a_material, bool a_isValid)
	{
		GoTweenChain goTweenChain = new GoTweenChain();
		goTweenChain.autoRemoveOnComplete = true;
		goTweenChain.timeScale = 1f;
		goTweenChain.setIterations(1, GoLoopType.RestartFromBeginning);
		if (a_isValid)
		{
			goTweenChain.append(new GoTween(a_material, m_pulseDuration, new GoTweenConfig().materialColor(m_useColor, GoMaterialColorType.Emission).setEaseType(GoEaseType.SineInOut)));
		}
		Color fadedUseColor = new Color(m_useColor.r, m_useColor.g, m_useColor.b, 0f);
		goTweenChain.append(new GoTween(a_material, m_pulseDuration, new GoTweenConfig().materialColor(fadedUseColor, GoMaterialColorType.Emission).setEaseType(GoEaseType.SineInOut)));
		goTweenChain.play();
		// A chain built directly isn't registered with Go, so it is added by hand.
		// autoRemoveOnComplete lets Go drop it when it finishes.
		Go.addTween(goTweenChain);
		return goTweenChain;
	}
}
