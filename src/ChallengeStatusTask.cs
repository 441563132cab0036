/*
 * Sets the running challenge's status to the configured value. Before doing so, it registers an
 * end-run context that carries the failure title and subtitle, both resolved through the owning
 * graph's string library.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Challenge")]
[Name("Challenge Status")]
public class ChallengeStatusTask : ActionTask, ITransitionCardTask
{
	[UnityEngine.SerializeField]
	[UnityEngine.HideInInspector]
	public Challenge.StatusType m_statusType = Challenge.StatusType.Success;
	[UnityEngine.SerializeField]
	[UnityEngine.HideInInspector]
	public StringLink m_failureTitle = new StringLink();
	[UnityEngine.SerializeField]
	[UnityEngine.HideInInspector]
	public StringLink m_failureSubtitle = new StringLink();

	protected override string info
	{
		get { return "Challenge Status: " + m_statusType; }
	}

	public Challenge.StatusType StatusType
	{
		get { return m_statusType; }
	}

	private StringLibrary StringLibrary
	{
		get
		{
			// Returns null when the owning graph provides no string library; the context is still
			// built, with that null library.
			IStringLibraryOwner stringLibOwner = ownerSystem as IStringLibraryOwner;
			if (stringLibOwner == null)
			{
				return null;
			}

			return stringLibOwner.StringLibrary;
		}
	}

	protected override void OnExecute()
	{
		StringLibrary stringLib = StringLibrary;

		EndRunMenu.Context failureContext = new EndRunMenu.Context
		{
			TitleText = m_failureTitle,
			TitleStringLib = stringLib,			
			SubtitleText = m_failureSubtitle,
			SubtitleStringLib = stringLib,
		};

		Challenge challenge = Challenge.Instance;
		// The failure context is added whichever status is configured, including Success.
		challenge.AddEndRunContext(PlayerEndRunType.Challenge, failureContext);
		challenge.SetStatus(m_statusType);
		EndAction();
	}
}
