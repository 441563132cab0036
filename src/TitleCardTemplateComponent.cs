/// <summary>
/// Shows the card's title through the inherited label and redraws it each time the card raises its
/// title-set event, between SetCard and OnFree.
/// </summary>
public class TitleCardTemplateComponent : LabelCardTemplateComponent
{
	protected override IStringLibraryReader GetText(Card a_card)
	{
		return a_card.Title;
	}

	public override void SetCard(Card a_card)
	{
		a_card.OnTitleSet += OnTitleSet;
		base.SetCard(a_card);
	}

	protected override void OnFree(Card a_card)
	{
		base.OnFree(a_card);
		a_card.OnTitleSet -= OnTitleSet;
	}

	private void OnTitleSet(Card a_card, IStringLibraryReader a_reader)
	{
		UpdateText(a_card);
	}
}
