/*
 * Writes the string key held by the task into a blackboard StringLink and binds it to the agent
 * card's string library. The editor summary names the linked entry by looking up the key in that
 * same library.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using System;
using UnityEngine;

[Category("Card")]
[Name("Get String from Card")]
public class GetCardStringTask : ActionTaskCard
{
	#region Fields

	[SerializeField, HideInInspector]
	public StringLink m_stringLink;

	[SerializeField, HideInInspector]
	public BBParameter<StringLink> m_target = new BBParameter<StringLink>();

	#endregion

	protected override string info
	{
		get
		{
			var card = Card;
			var stringText = "<b>*NONE*</b>";
			// The summary keeps the bold NONE text when the card, the link, the lookup result or
			// its entry is missing.
			if (card != null && m_stringLink != null)
			{
				var stringInfo = StringLibrary.GetEntryInfoByKey(m_stringLink.Key, card.StringLibrary);
				if (stringInfo != null)
				{
					var stringLibraryEntry = stringInfo.Entry;
					if (stringLibraryEntry != null)
					{
						stringText = "<b>" + stringLibraryEntry.Name + "</b>";
					}
				}
			}

			return string.Format("Get {0} from {1}\nStore in {2}", stringText, agentInfo, m_target);
		}
	}

	protected override void OnExecute()
	{
		var card = Card;
		if (card != null)
		{
			m_target.value.SetKey(m_stringLink, card.StringLibrary);
		}

		EndAction();
	}
}
