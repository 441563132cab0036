/*
 * Sets the status of the trial held by a TrialCard and, when announcing is on, first queues an
 * announcement for it. The announcement text comes from GlobalStrings and the icon and colour come
 * from one of two serialized configs, both chosen by the same status. The task stays running until
 * the trial's SetStatus calls OnComplete. A card that is not a TrialCard ends the task at once.
 */
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Trials")]
[Name("Set Trial Status")]
public class TrialStatusTask : ActionTaskCard
{
	public TrialStatusTask()
	{
	}

	public override IEnumerable<string> IconNames
	{
		get
		{
			yield return "task_trial";
			yield break;
		}
	}

	protected override string info
	{
		get
		{
			return string.Format("Set Trial {0} status to {1}", this.agentInfo, this.m_status);
		}
	}

	protected override void OnExecute()
	{
		TrialCard trialCard = base.Card as TrialCard;
		if (trialCard != null)
		{
			if (this.m_announce.value)
			{
				AnnouncementsCollection defaultAnnouncementsCollection = Announcement.DefaultAnnouncementsCollection;
				if (defaultAnnouncementsCollection != null)
				{
					// Text and config are looked up separately but agree on which statuses have
					// one: only Success and Failure return non-null, so any other status queues no
					// announcement yet still changes the status below.
					StringLink announcementText = this.GetAnnouncementText((Trial.StatusType)this.m_status);
					TrialStatusTask.AnnouncementConfig announcementConfig = this.GetAnnouncementConfig((Trial.StatusType)this.m_status);
					if (announcementText != null && announcementConfig != null)
					{
						Announcement item = new Announcement(announcementText, GlobalStringLibrary.Instance, announcementConfig.IconData, announcementConfig.ColourSchemeKey, new object[0]);
						defaultAnnouncementsCollection.Page.Enqueue(item);
					}
				}
			}
			// The announcement is enqueued before the status change starts, and EndAction waits
			// for SetStatus to call OnComplete.
			trialCard.Trial.SetStatus((Trial.StatusType)this.m_status, new Action(this.OnComplete));
		}
		else
		{
			this.OnComplete();
		}
	}

	private void OnComplete()
	{
		base.EndAction();
	}

	/// <summary>
	/// Returns the config paired with Success or Failure, and null for every other status.
	/// </summary>
	private TrialStatusTask.AnnouncementConfig GetAnnouncementConfig(Trial.StatusType a_status)
	{
		if (a_status == Trial.StatusType.Success)
		{
			return this.m_successConfig;
		}
		if (a_status != Trial.StatusType.Failure)
		{
			return null;
		}
		return this.m_failureConfig;
	}

	private StringLink GetAnnouncementText(Trial.StatusType a_status)
	{
		if (a_status == Trial.StatusType.Success)
		{
			return GlobalStrings.Instance.TrialSuccess;
		}
		if (a_status != Trial.StatusType.Failure)
		{
			return null;
		}
		return GlobalStrings.Instance.TrialFailure;
	}

	[SerializeField]
	[HideInInspector]
	public BBParameter<Trial.StatusType> m_status = new BBParameter<Trial.StatusType>();

	/// <summary>
	/// Defaults to true, so announcements are queued unless the graph turns them off.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public BBParameter<bool> m_announce = new BBParameter<bool>(true);

	[SerializeField]
	[HideInInspector]
	[IncludeParseVariables]
	public TrialStatusTask.AnnouncementConfig m_successConfig = new TrialStatusTask.AnnouncementConfig(Announcement.IconData.defaultIcon, Announcement.DefaultColourSchemeKey);

	/// <summary>
	/// Failure has its own icon name and colour scheme key, while success uses the Announcement
	/// defaults.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	[IncludeParseVariables]
	public TrialStatusTask.AnnouncementConfig m_failureConfig = new TrialStatusTask.AnnouncementConfig("icon_fail", "#NEG");

	/// <summary>
	/// Pairs one icon with one colour scheme key; the constructor builds the IconData from the icon
	/// name.
	/// </summary>
	[Serializable]
	public class AnnouncementConfig
	{
		public AnnouncementConfig(string a_iconName, string a_colourSchemeKey)
		{
			this.IconData = new Announcement.IconData(a_iconName);
			this.ColourSchemeKey = a_colourSchemeKey;
		}

		[IncludeParseVariables]
		public Announcement.IconData IconData;

		public string ColourSchemeKey;
	}
}
