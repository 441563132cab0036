/*
 * Asset holding the credits title, as a string link or plain text, and the entries that
 * CreditsList turns into label text.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New CreditsData.asset", menuName = "CreditsData", order = 900)]
public class CreditsData : ScriptableObject
{
	[System.Serializable]
	public class Entry
	{
		public string Name;

		public string NicknameVariant;

		[TextArea]
		public string Position;
	}

	public StringLink Title;

	public string TitleString;

	public Entry[] Entries;

	public int StartIndex;

	public int NumEntries;
}
