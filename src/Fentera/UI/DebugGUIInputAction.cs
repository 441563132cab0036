namespace Fentera.UI
{
    // The inputs a debug window handles
    public enum DebugGUIInputAction
    {
        None,
        Up,
        Down,
        Left,
        Right,
        Activate,
        /// <summary>
        /// DebugMenu sends the two page actions to its tabs; all other actions go to the shown
        /// window.
        /// </summary>
        PreviousPage,
        NextPage
    }
}
