/*
 * Holds a male and a female customisation model and keeps the model for the chosen gender shown as
 * the current model. Init starts a coroutine that waits for the player's customisation cache and
 * initialises both models with default armour. It hides them, attaches hoods when the profile has
 * no ethnicity set, and shows the saved gender. It then raises OnInitialised and queues the start
 * animation. InitStartScreenModel is a separate path that initialises only the saved gender's
 * model, with saved armour and equipment. Callers then push changes through UpdateModels and
 * persist them with SaveCustomisation.
 */
using System.Collections;
using Debug = UnityEngine.Debug;

using UnityEngine;
using System.Collections.Generic;
using System;

public class CustomisedModelDisplay : MonoBehaviour
{
	/// <summary>
	/// Handlers are invoked once, near the end of InitModels, after both models are built and the
	/// starting gender is shown; a handler added after that run has finished is not called for it.
	/// </summary>
	public event Action OnInitialised
	{
		add
		{
			m_onInitialised = (Action)Delegate.Combine(m_onInitialised, value);
		}
		remove
		{
			m_onInitialised = (Action)Delegate.Remove(m_onInitialised, value);
		}
	}

	public CustomisationModel CurrentModel
	{
		get { return m_currentModel; }
	}

	public LightIntensityTween[] CharacterLights
	{
		get { return m_characterLights; }
	}

	/// <summary>
	/// True when the profile's customisation data has no ethnicity set; it selects the hood
	/// attachment and the hood-reveal idle animations.
	/// </summary>
	public bool FoolDisguise { get { return m_foolDisguise; } }
	
	[SerializeField]
	private Transform m_characterContainer = null;
	
	[SerializeField]
	private Armour m_defaultArmour = null;

	[SerializeField]
	private CustomisationModel m_maleModel = null;

	[SerializeField]
	private CustomisationModel m_femaleModel = null;

	[SerializeField]
	private LightIntensityTween[] m_characterLights = null;

	[Header( "Initial Flow" )]
	[SerializeField]
	private Model m_femaleHood;
	[SerializeField]
	private Model m_maleHood;

	/// <summary>
	/// Null until ShowGender first runs, and SetEthnicity, RefreshModel and SaveCustomisation use
	/// it directly, so a gender must have been shown before they are called.
	/// </summary>
	private CustomisationModel m_currentModel;
	private bool m_foolDisguise = false;

	/// <summary>
	/// Clamps a style index to the target gender's current style sets, e.g. with 4 sets a style of
	/// 7 becomes 3 and -1 becomes 0; if that gender's model is unassigned the value passes through
	/// unchanged.
	/// </summary>
	public int ClampStyle( int a_style, PlayerGender a_targetGender )
	{
		var model = a_targetGender == PlayerGender.Male ? m_maleModel : m_femaleModel;
		if ( model != null )
			return Mathf.Clamp( a_style, 0, model.CurrentGenderSet.StyleSets.Length - 1 );
		return a_style;
	}
	
	public void Init()
	{
		StartCoroutine( InitModels() );
	}

	IEnumerator InitModels()
	{
		Player.Instance.Customisation.Init();

		yield return StartCoroutine( Player.Instance.Customisation.WaitForCache() );

		m_foolDisguise = !ProfileManager.Instance.Profile.CustomisationData.EthnicitySet;

		// Each InitAsync is awaited in turn, so the female model starts only after the male one
		// finishes; both begin as African with default armour and no inventory, and the saved
		// ethnicity is applied afterwards.
		yield return StartCoroutine( m_maleModel.InitAsync( PlayerGender.Male, PlayerEthnicity.African, m_defaultArmour, null ) );
		yield return StartCoroutine( m_femaleModel.InitAsync( PlayerGender.Female, PlayerEthnicity.African, m_defaultArmour, null ) );

		// Both are hidden so ShowGender can reveal only the one for the saved gender; on a first
		// run m_currentModel is still null, so ShowGender goes straight to showing.
		m_maleModel.Show( false );
		m_femaleModel.Show( false );

		Debug.Log( "Disguise: " + m_foolDisguise );
		if ( m_foolDisguise )
		{
			AttachHood();
		}

		PlayerGender startGender = Player.Instance.Customisation.Gender;
		PlayerEthnicity startEthnicity = Player.Instance.Customisation.Ethnicity;
		
		m_maleModel.SetEthnicity( startEthnicity, true );
		m_femaleModel.SetEthnicity( startEthnicity, true );
		ShowGender( startGender );
		
		if ( m_onInitialised != null )
		{
			m_onInitialised();
		}

		// Started rather than awaited, so the animation change lands a frame later, after
		// OnInitialised handlers have run.
		StartCoroutine( SetStartAnimation() );
	}

	public void AttachHood()
	{
		m_femaleModel.AttachModel( m_femaleHood );
		m_maleModel.AttachModel( m_maleHood );
	}

	/// <summary>
	/// Steps each loader enumerator by hand and yields its Current, so the calling coroutine waits
	/// for the gender set, ethnicity, style and default armour prefab to load in that order;
	/// nothing is applied to the models.
	/// </summary>
	public IEnumerator Preload( PlayerGender a_gender, string a_genderSet, PlayerEthnicity a_ethnicity, int a_style )
	{
		var genderSetOp = PlayerCustomisation.LoadGenderSetFromStringAsync( a_genderSet );
		while ( genderSetOp.MoveNext() )
			yield return genderSetOp.Current;

		var genderGO = genderSetOp.GetAsset<GameObject>();
		var genderSet = genderGO.GetComponent<PlayerGenderSet>();

		var ethnicityLoadOp = genderSet.LoadEthnicitySetAsync( a_ethnicity );
		while ( ethnicityLoadOp.MoveNext() )
			yield return ethnicityLoadOp.Current;

		var styleLoadOp = genderSet.LoadStyleSetAsync( a_style ); 
		while ( styleLoadOp.MoveNext() )
			yield return styleLoadOp.Current;

		var armorLoadOp = m_defaultArmour.LoadModelPrefabAsync( a_gender );
		while ( armorLoadOp.MoveNext() )
			yield return armorLoadOp.Current;
	}
	
	public IEnumerator InitStartScreenModel( Inventory.Data a_inventoryData )
	{
		m_foolDisguise = !ProfileManager.Instance.Profile.CustomisationData.EthnicitySet;

		m_maleModel.Show( false );
		m_femaleModel.Show( false );

		CustomisationModel currentModel = m_femaleModel;
		PlayerGender gender = Player.Instance.Customisation.Gender;
		PlayerEthnicity ethnicity = Player.Instance.Customisation.Ethnicity;

		if ( gender == PlayerGender.Male )
		{
			currentModel = m_maleModel;
		}

		// Saved armour replaces the default only when save data exists and the customisation has
		// armour.
		Armour armour = m_defaultArmour;
		
		if ( ProfileManager.Instance.Profile.SaveData != null && Player.Instance.Customisation.Armour != null )
		{
			Debug.Log( "[LOAD] Using Customisation Armour" );
			armour = Player.Instance.Customisation.Armour;
		}
		
		yield return StartCoroutine( currentModel.InitAsync( gender, ethnicity, armour, a_inventoryData ) );

		currentModel.SetEthnicity( ethnicity, true );
		currentModel.LoadEquipment();

		// The values are filled from the current customisation state and pushed to the model
		// before it is shown.
		CustomisationValues currentValues = new CustomisationValues();
		currentValues.SetToCurrentValues();
		currentModel.Refresh( currentValues );
		
		ShowGender( gender );
	}

	public void ToggleHeadMover( bool a_enabled )
	{
		m_femaleModel.ToggleHeadMover( a_enabled );
		m_maleModel.ToggleHeadMover( a_enabled );
	}

	public IEnumerator SetIdleAnimation()
	{
		// The one-frame wait defers the animation change to the next frame; this differs from
		// SetStartAnimation only in the clip used without the disguise.
		yield return null;

		if ( m_foolDisguise )
		{
			CurrentModel.PlayAnimation( CustomisationModel.Anim_CustomisationHoodRevealIdle );
		}
		else
		{
			CurrentModel.PlayAnimation( CustomisationModel.Anim_CustomizationIdle );
		}
	}

	IEnumerator SetStartAnimation()
	{
		yield return null;

		if ( m_foolDisguise )
		{
			CurrentModel.PlayAnimation( CustomisationModel.Anim_CustomisationHoodRevealIdle );
		}
		else
		{
			CurrentModel.PlayAnimation( CustomisationModel.Anim_CustomisationTurnIdle );
		}
	}

	/// <summary>
	/// Gender is applied first because SetEthnicity and RefreshModel act on m_currentModel, which
	/// SetGender may just have switched.
	/// </summary>
	public void UpdateModels( CustomisationValues a_values )
	{
		SetGender( (PlayerGender)a_values.GetValue( CustomisationCard.CustomisationType.Gender ) );
		SetEthnicity( (PlayerEthnicity)a_values.GetValue( CustomisationCard.CustomisationType.Origin ) );
		RefreshModel( a_values );
	}
	
	public void SetGender( PlayerGender a_gender )
	{
		if ( CurrentModel != null && CurrentModel.Gender == a_gender )
			return;
		
		ShowGender( a_gender );
	}
	
	void ShowGender( PlayerGender a_gender )
	{
		if ( m_currentModel != null )
		{
			//if we are already on the gender currently, we don't need to worry
			if ( a_gender != m_currentModel.Gender )
			{
				//if we are on a new gender, we should hide the currentModel.
				m_currentModel.Show( false );
			}
			else
			{
				//If we are the same gender, stop here.
				return;
			}
		}
		
		//Start the new model. It may already have been initialised and will do nothing.
		m_currentModel = ( a_gender == PlayerGender.Male ? m_maleModel : m_femaleModel );
		m_currentModel.Show(true);
	}
	
	public void SetEthnicity( PlayerEthnicity a_ethnicity)
	{
		// Both models are marked dirty, but only the shown model gets the new ethnicity now, with
		// false where initialisation passes true.
		m_maleModel.IsDirty = true;
		m_femaleModel.IsDirty = true;
		m_currentModel.SetEthnicity( a_ethnicity, false );

	}

	public void RefreshModel( CustomisationValues a_values )
	{
		m_currentModel.Refresh ( a_values );
	}

	public void SaveCustomisation()
	{
		CustomisationModel mod = CurrentModel;

		// Writes the shown model's current values into the customisation settings of
		// GameState_Customisation_In.
		CustomisationHelper.SetCustomisation( GameState_Customisation_In.Settings, mod.CurrentValues );
	}

	Action m_onInitialised;
}
