/*
 * Lets the player pick a card on the wheel of fortune and adds a copy of it to the wheel. A
 * temporary selectable replaces the wheel group's default selectable; left and right inputs move
 * the highlighted segment and turn the wheel to it. Confirming copies the chosen card into its
 * container at a random position, records a new segment and resizes the layout, ending once the
 * card is dealt. Cancelling ends at once. Both paths restore the previous default selectable, and
 * OnStop removes and destroys the temporary one.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Fentera.Data;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Dead King Scales")]
[Category("Bespoke")]
public class DeadKingScalesTask : ActionTask
{
    private WheelOfFortune Wheel
    {
        get
        {
            return DeckManager.Instance.WheelSpinContainer.GetComponent<WheelOfFortune>();
        }
    }

    private UISelectable m_selectable;
    private UISelectable m_oldDefaultSelectable;

    [SerializeField, HideInInspector]
    public StringLink m_title = new StringLink();

    [SerializeField, HideInInspector]
    public StringLink m_select = new StringLink();

    [SerializeField, HideInInspector]
    public StringLink m_cancel = new StringLink();

    /// <summary>
    /// -1 means no segment is selected; the setter relies on it to skip highlighting and rotation.
    /// </summary>
    private int m_selectedIndex = -1;

    /// <summary>
    /// Write-only: pops the focus highlight from the previous segment, stores the index and, unless
    /// it is -1, highlights that segment and turns the wheel to it.
    /// </summary>
    private int SelectedIndex
    {
        set
        {
            WheelOfFortune wheel = this.Wheel;

            if (this.m_selectedIndex != -1)
            {
                WheelOfFortune.CardSegment oldSegment = wheel.Segments[this.m_selectedIndex];
                oldSegment.card.PopHighlight(false);
            }

            this.m_selectedIndex = value;

            if (this.m_selectedIndex != -1)
            {
                WheelOfFortune.CardSegment segment = wheel.Segments[this.m_selectedIndex];
                segment.card.PushHighlight(Card.HighlightType.Focus);

                wheel.GoToSegment(this.m_selectedIndex);
            }
        }
    }

    protected override void OnExecute()
    {
        GameObject selectableObject = new GameObject("Dead King Scales' Selectable");
        this.m_selectable = selectableObject.AddComponent<UISelectable>();
        this.m_selectable.ContextStringLibrary = (ownerSystem as IStringLibraryOwner).StringLibrary;
        this.m_selectable.TitleContextText = this.m_title;
        this.m_selectable.CancelContextText = this.m_cancel;
        this.m_selectable.InheritText = false;
        this.m_selectable.OnNavigateEvent += this.OnSelectableNavigate;

        UISelectableGroup selectableGroup = this.Wheel.SelectableGroup;
        this.m_oldDefaultSelectable = selectableGroup.DefaultSelectable;
        selectableGroup.DefaultSelectable = this.m_selectable;
        selectableGroup.Add(this.m_selectable);
        this.m_selectable.CancelAction = this.OnCancelled;

        UISelection.UnlockGroup(selectableGroup);

        if (UISelection.TrySetGroup(selectableGroup, true))
        {
            UISelection.LockGroup(selectableGroup);
            UISelection.LockHoveredObject(selectableGroup);
        }

        SelectionNavBar navBar = UI2D.Instance.PrimaryNavBar;

        NavBarButton.Data selectData = new NavBarButton.Data
        {
            Action = this.OnSelected,
            Text = m_select,
            StringLibrary = this.m_selectable.ContextStringLibrary
        };

        navBar.SetF3Button(selectData);

        // Set last, once the group and button are ready, so the first segment starts highlighted.
        this.SelectedIndex = 0;
    }

    protected override void OnStop()
    {
        UISelectableGroup selectableGroup = this.Wheel.SelectableGroup;
        selectableGroup.Remove(this.m_selectable);

        ObjectUtils.Destroy(this.m_selectable);

        this.m_selectable = null;
    }

    private void OnSelected(UISelectable a_selectable)
    {
        SelectionNavBar navBar = UI2D.Instance.PrimaryNavBar;
        navBar.ClearF3Button();

        WheelOfFortune wheel = this.Wheel;

        // Read before SelectedIndex is set to -1, after which m_selectedIndex no longer points at
        // it.
        WheelOfFortune.CardSegment segment = wheel.Segments[this.m_selectedIndex];

        this.SelectedIndex = -1;

        CardData newCardData = segment.card.Save();
        newCardData.InstanceId = Guid.NewGuid().ToString();
        newCardData.InstantiatedOnDemand = true;

        Card newCard = Card.Create(newCardData, segment.card.Container);

        // Range with int bounds excludes the upper one, so the copy can land anywhere from the
        // front to after the last card, e.g. 0 to 5 with 5 cards.
        int index = UnityEngine.Random.Range(0, segment.card.Container.Cards.Count + 1);

        Card.Deal(newCard, segment.card.Container, index, (_card, _cardContainer) => this.EndAction());

        // The new segment takes the same index and the source segment's Id.
        wheel.Segments.Insert(index, new WheelOfFortune.CardSegment
        {
            card = newCard,
            Id = segment.Id
        });

        // Chance-card copies are also listed in CreatedChanceCards; every copy goes into
        // DuplicatedCards.
        if (newCard is ChanceCard)
        {
            wheel.CreatedChanceCards.Add(newCard as ChanceCard);
        }

        wheel.DuplicatedCards.Add(newCard);

        WheelSpinLayout layout = wheel.SpinContainer.Layout as WheelSpinLayout;
        // Capacity follows the new segment count before the cards are repositioned.
        layout.CardCapacity = wheel.Segments.Count;
        wheel.SpinContainer.RepositionCards();

        UISelectableGroup selectableGroup = wheel.SelectableGroup;
        selectableGroup.DefaultSelectable = this.m_oldDefaultSelectable;
        this.m_oldDefaultSelectable = null;

        UISelection.BlockSelection(selectableGroup);
    }

    private void OnCancelled(UISelectable a_selectable)
    {
        SelectionNavBar navBar = UI2D.Instance.PrimaryNavBar;
        navBar.ClearF3Button();

        this.SelectedIndex = -1;

        UISelectableGroup selectableGroup = this.Wheel.SelectableGroup;
        selectableGroup.DefaultSelectable = this.m_oldDefaultSelectable;
        this.m_oldDefaultSelectable = null;

        UISelection.BlockSelection(selectableGroup);

        this.EndAction();
    }

    /// <summary>
    /// Left adds one and Right subtracts one; any other button leaves the index unchanged and
    /// nothing happens. The result wraps around the segment count: with 5 segments, Right from 0
    /// gives -1, which % keeps at -1 and adding the count turns into 4, while Left from 4 gives 5 %
    /// 5 = 0.
    /// </summary>
    private void OnSelectableNavigate(InputButton a_inputButton)
    {
        int index = this.m_selectedIndex;

        switch (a_inputButton)
        {
            case InputButton.Left:
                index += 1;
                break;

            case InputButton.Right:
                index -= 1;
                break;
        }

        if (index != this.m_selectedIndex)
        {
            int count = this.Wheel.Segments.Count;

            index %= count;

            if (index < 0)
            {
                index = count + index;
            }

            this.SelectedIndex = index;
        }
    }
}
