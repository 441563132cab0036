using ParadoxNotion;

// A stat that announces its changes: the icon, the text and the text's parameters for a change of a_diff.
public interface IAnnouncementStat<T>
{
	string AnnouncementIcon { get; }

	Announcement GetAnnouncement(T a_diff, OperationMethod a_operation);
	IStringLibraryReader GetAnnouncementReader(T a_diff, OperationMethod a_operation);
	object[] GetAnnouncementParams(T a_diff);
}
