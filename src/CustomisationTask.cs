/*
 * Runs the character customisation game state from a card graph and reports which appearance
 * options the player changed. Setup records the player's starting gender, origin, style, sigil,
 * colour and warpaint. It then fills the customisation state's settings, origin, target scene and
 * companion callback, subscribes to the completion event and switches to the customisation-in
 * state. When that event fires, the task removes the disguise on a first customisation, writes the
 * changed flags, returns out-of-action cards to the companion hand and switches to the map state.
 * The action ends only once the card table reports the return to the map.
 */
using ParadoxNotion.Design;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using System.Text;

[Name("Customisation")]
public class CustomisationTask : ObservableTask
{
    [SerializeField]
    [HideInInspector]
    public SceneLink m_scene = new SceneLink();

    [SerializeField]
    [HideInInspector]
    public BBParameter<bool> m_bringCurrentCompanion = true;

    [SerializeField]
    [HideInInspector]
    public BBParameter<List<CardLink>> m_extraCompanions = new BBParameter<List<CardLink>>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<bool> m_chooseGender;

    [SerializeField]
    [HideInInspector]
    public BBParameter<bool> m_chooseOrigin;

    [SerializeField]
    [HideInInspector]
    public BBParameter<bool> m_chooseStyle;

    [SerializeField]
    [HideInInspector]
    public BBParameter<bool> m_chooseSigil;

    [SerializeField]
    [HideInInspector]
    public BBParameter<bool> m_chooseColour;

    [SerializeField]
    [HideInInspector]
    public BBParameter<bool> m_chooseWarpaint;

    [SerializeField]
    [HideInInspector]
    public BBParameter<bool> m_genderChanged;

    [SerializeField]
    [HideInInspector]
    public BBParameter<bool> m_originChanged;

    [SerializeField]
    [HideInInspector]
    public BBParameter<bool> m_styleChanged;

    [SerializeField]
    [HideInInspector]
    public BBParameter<bool> m_sigilChanged;

    [SerializeField]
    [HideInInspector]
    public BBParameter<bool> m_colourChanged;

    [SerializeField]
    [HideInInspector]
    public BBParameter<bool> m_warpaintChanged;

    /// <summary>
    /// Snapshot of the player's customisation taken in Setup. On completion it is compared with the
    /// current values to set each changed flag.
    /// </summary>
    private PlayerGender mStartingGender;
    private PlayerEthnicity mStartingOrigin;
    private int mStartingStyle;
    private int mStartingSigil;
    private int mStartingColour;
    private int mStartingWarpaint;
    /// <summary>
    /// True when the profile had no ethnicity set at Setup time; only then does RemoveDisguise act.
    /// </summary>
    private bool mIsFirstCustomisation;

    public Scene Scene { get { return m_scene.Resolve(); } }

    protected override Menu Menu {
        get {
            return null;
        }
    }

    /// <summary>
    /// Builds the editor summary: the chosen options, the scene or 'Random Scene' when the link is
    /// empty, then the companions brought along. Trailing commas are trimmed by shortening the
    /// builder by one character.
    /// </summary>
    protected override string info {
        get {
            StringBuilder textBuilder = new StringBuilder();
            textBuilder.Append(base.info).Append('\n');

            textBuilder.Append("<b>");
            if(m_chooseGender) textBuilder.Append("Gender,");
            if(m_chooseOrigin) textBuilder.Append("Origin,");
            if(m_chooseStyle) textBuilder.Append("Style,");
            if(m_chooseSigil) textBuilder.Append("Sigil,");
            if(m_chooseColour) textBuilder.Append("Colour,");
            if(m_chooseWarpaint) textBuilder.Append("Warpaint,");
            textBuilder.Length -= 1;
            textBuilder.Append("</b>");

            if(m_scene.IsNull) {
                textBuilder.Append("\n in <b>Random Scene</b>");
            } else {
                textBuilder.Append("\n in <b>").Append(Scene.SceneName).Append("</b>");
            }

            textBuilder.Append("\n\nwith ");

            if(m_bringCurrentCompanion)
                textBuilder.Append("current companion ");

            if(!m_extraCompanions.isNull && m_extraCompanions.value.Count > 0)
            {
                if(m_bringCurrentCompanion)
                    textBuilder.Append("and ");

                foreach(Card card in m_extraCompanions.value.Resolve<CardLink, Card>())
                {
                    textBuilder.Append(card != null ? card.name : "NULL").Append(",");
                }

                textBuilder.Length -= 1;
            }

            // 'no companions' appears only when the current companion is not brought and the extra
            // list is null or empty.
            if(!m_bringCurrentCompanion)
            {
                if(m_extraCompanions.isNull || m_extraCompanions.value.Count == 0)
                {
                    textBuilder.Append("no companions");
                }
            }

            return textBuilder.ToString();
        }
    }

    public override ICameraProperties Camera {
        get {
            return CardCamera.Instance.MapCamera;
        }
    }

    /// <summary>
    /// Unsubscribes from the completion event before disposing, so the disposed task gets no
    /// further callback from it.
    /// </summary>
    public override void Dispose()
    {
        ClearAllEvents();
        base.Dispose();
    }

    private void ClearAllEvents()
    {
        GameState_Customisation_Out.OnComplete -= HandleOnCustomisationComplete;
    }

    protected override IEnumerator Setup()
    {
        // Read before PrepareCustomisation and the state switch, since customisation can change
        // these values and the changed flags compare against this snapshot.
        this.mIsFirstCustomisation = !ProfileManager.Instance.Profile.CustomisationData.EthnicitySet;
        this.mStartingGender = Player.Instance.Customisation.Gender;
        this.mStartingOrigin = Player.Instance.Customisation.Ethnicity;
        this.mStartingStyle = Player.Instance.Customisation.Style;
        this.mStartingSigil = Player.Instance.Customisation.Sigil;
        this.mStartingColour = Player.Instance.Customisation.Colour;
        this.mStartingWarpaint = Player.Instance.Customisation.Warpaint;

        PrepareCustomisation();

        // Subscribed before the switch to the customisation-in state, so the handler is already in
        // place when that state starts.
        GameState_Customisation_Out.OnComplete += HandleOnCustomisationComplete;
        yield return StartCoroutine(base.Setup());
        Game.Instance.SetActiveGameState<GameState_Customisation_In>();
    }

    private void RemoveDisguise()
    {
        // Only a first customisation strips the disguise. A hood or armour whose Id matches the
        // helper's disguise cards is unequipped and discarded. The armour is also replaced by a
        // new card made from the default armour data, created in the inventory container and
        // equipped.
        if(!this.mIsFirstCustomisation) return;

        EquipmentCard hood = Inventory.GetEquippedCard(Player.Instance.InventoryData,
                                                       Equipment.EquipmentType.Helm);
        EquipmentCard armor = Inventory.GetEquippedCard(Player.Instance.InventoryData,
                                                        Equipment.EquipmentType.Armour);

        if(hood != null && hood.CardData.Id == CustomisationHelper.Instance.HoodDisguise.CardData.Id)
        {
            PlayerEquipment.Unequip(hood, false, null, 0.5f);
            Card.Discard(hood);
        }

        if(armor != null && armor.CardData.Id == CustomisationHelper.Instance.ArmorDisguise.CardData.Id)
        {
            PlayerEquipment.Unequip(armor, false, null, 0.5f);
            Card.Discard(armor);

            Card card = Card.Create(CustomisationHelper.Instance.DefaultArmor.CardData,
                                    DeckManager.Instance.InventoryContainer);
            EquipmentCard equipmentCard = card as EquipmentCard;
            PlayerEquipment.Equip(equipmentCard, null, 0.5f);
        }
    }

    private void HandleOnCustomisationComplete()
    {
        RemoveDisguise();
        // Each changed flag is written only when its parameter object exists. It is set to true
        // when the current value differs from the Setup snapshot.
        if(m_genderChanged != null) m_genderChanged.value = mStartingGender != Player.Instance.Customisation.Gender;
        if(m_originChanged != null) m_originChanged.value = mStartingOrigin != Player.Instance.Customisation.Ethnicity;
        if(m_styleChanged != null) m_styleChanged.value = mStartingStyle != Player.Instance.Customisation.Style;
        if(m_sigilChanged != null) m_sigilChanged.value = mStartingSigil != Player.Instance.Customisation.Sigil;
        if(m_colourChanged != null) m_colourChanged.value = mStartingColour != Player.Instance.Customisation.Colour;
        if(m_warpaintChanged != null) m_warpaintChanged.value = mStartingWarpaint != Player.Instance.Customisation.Warpaint;

        // One-shot: the handler unsubscribes itself and leaves the final step to DoOnReturnToMap,
        // which ends the action.
        GameState_Customisation_Out.OnComplete -= HandleOnCustomisationComplete;
        CardTableManager.Instance.OnReturnToMap += DoOnReturnToMap;
        DeckManager deckManager = DeckManager.Instance;
        // Deals one card per pass from the out-of-action container into the companion hand until
        // the container is empty.
        while(deckManager.PlayerOutOfActionContainer.Cards.Count > 0) {
            Card.Deal(deckManager.PlayerOutOfActionContainer, deckManager.PlayerCompanionHand.Container);
        }
        Game.Instance.SetActiveGameState<GameState_Map>();
    }

    private void DoOnReturnToMap()
    {
        // Removes both remaining subscriptions before ending the action with success.
        CardTableManager.Instance.OnReturnToMap -= DoOnReturnToMap;
        GameState_Customisation_In.GetCompanions -= GetCompanions;
        EndAction(true);
    }

    /// <summary>
    /// Supplies the companion list to the customisation state. It adds the player's current
    /// companion if requested, then each resolved extra link that is a companion card. Nulls,
    /// non-companions and entries already in the list by reference are skipped. For example,
    /// current companion A plus extras [A, null, B] gives [A, B].
    /// </summary>
    private List<CompanionCard> GetCompanions()
    {
        List<CompanionCard> result = new List<CompanionCard>();

        if(m_bringCurrentCompanion.value)
        {
            CompanionCard companion = Player.Instance.CompanionCard;
            if(companion != null)
            {
                result.Add(companion);
            }
        }

        if(!m_extraCompanions.isNull)
        {
            foreach(Card card in m_extraCompanions.value.Resolve<CardLink, Card>())
            {
                if(card == null) continue;

                CompanionCard companionCard = card as CompanionCard;
                if(companionCard != null && !result.ContainsRef(companionCard))
                {
                    result.Add(companionCard);
                }                
            }
        }

        return result;
    }

    /// <summary>
    /// Sets the static fields of the customisation-in state: the six choose flags, a card-table
    /// origin, the companion callback and the scene. This happens before Setup activates that
    /// state.
    /// </summary>
    private void PrepareCustomisation()
    {
        GameState_Customisation_In.Settings = new UICustomisation.CustomisationSettings
        {
            Gender = m_chooseGender.value,
            Origin = m_chooseOrigin.value,
            Style = m_chooseStyle.value,
            Sigil = m_chooseSigil.value,
            Colour = m_chooseColour.value,
            Warpaint = m_chooseWarpaint.value,
        };

        GameState_Customisation_In.Origin = GameState_Customisation_In.CustomisationOrigin.CardTable;
        GameState_Customisation_In.GetCompanions += GetCompanions;
        GameState_Customisation_In.TargetScene = this.Scene;
    }
}
