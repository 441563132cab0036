using UnityEngine;


/// <summary>
/// Declares no members. It inherits everything from UIAdventureDeckBuilderStatus.
/// </summary>
public class UIAdventureDeckBuilderStatusTrial : UIAdventureDeckBuilderStatus
{
}
