/*
 * Pushes the end-of-run menu for a game state as a coroutine, retrying each frame while
 * MenuManager refuses the push. Once a state's own menu has been set up, later calls do nothing
 * until Clear runs.
 */
using UnityEngine;
using System.Collections;

public class EndRunMenuManager : MonoBehaviour
{
    IEndRunGameState m_current;
    public IEndRunGameState Current { get { return m_current; } }

    public IEnumerator PushEndMenu(IEndRunGameState a_gameState)
    {
        if (m_current == null)
        {
            EndRunMenu endRunMenu = a_gameState.GetEndRunMenu();
            if (endRunMenu != null)
            {
                EndRunMenu.Context context = Challenge.Instance.GetEndRunContext(Player.Instance.EndRunType, Player.Instance.DeathType);
                endRunMenu.Set(context);
                // Recorded before the wait, so an overlapping call already returns early. The
                // default-menu branch records nothing.
                m_current = a_gameState;

                while (!MenuManager.Instance.Push(endRunMenu.Menu)) yield return null;
            }
            else if (a_gameState.DefaultMenu != null)
            {
                while (!MenuManager.Instance.Push(a_gameState.DefaultMenu)) yield return null;
            }
        }
    }

    public void Clear()
    {
        m_current = null;
    }
}
