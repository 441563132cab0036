/*
 * Shows the demo-end menu on entering and sets the default selectable to clear pending tokens and
 * restart the game when chosen.
 */
using UnityEngine;

public class GameState_DemoEnd : GameState
{
    [SerializeField] private Menu m_demoEndMenu;

    protected override void OnEnter()
    {
        MenuManager.Instance.Push(m_demoEndMenu);

        UISelectableGroup selectableGroup = GetComponent<UISelectableGroup>();
        selectableGroup.DefaultSelectable.SelectAction =
            delegate (UISelectable s)
            {
                Continue();
            };
        // The group is unlocked first, then locked only if TrySetGroup succeeds, so a failed set
        // leaves it unlocked.
        UISelection.UnlockGroup(selectableGroup);

        if (UISelection.TrySetGroup(selectableGroup))
        {
            UISelection.LockGroup(selectableGroup);
        }
    }

    protected override void OnExit()
    {
        MenuManager.Instance.PopAll(MenuManager.StackPriority.Primary);
    }

    private void Continue()
    {
        TokenManager.Instance.DestroyPending();
        Game.Instance.Restart();
    }
}
