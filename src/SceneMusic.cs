using System.Collections;
using UnityEngine;

/**
 * Handles playing the music that's specifically tied to a particular encounter.
 */
public class SceneMusic : MonoBehaviour
{
    [SerializeField] private SoundSet m_soundSet; //< The sound that will play when this item is instantiated.
    [SerializeField] private SoundSet m_levelOut;

    ///<summary>The sound that will play when this item is instantiated.</summary>
    public SoundSet SoundSet
    {
        get { return m_soundSet; }
        set { m_soundSet = value; }
    }

    private IEnumerator Start()
    {
        // Waits until MusicManager's Awake has run, which may happen later than this Start.
        while (MusicManager.Instance == null)
        {
            yield return null;
        }

        // Replace clears the whole music stack.
        MusicManager.Instance.Replace(m_soundSet);

        // Prepares the level-out set ahead of its later Replace.
        if (m_levelOut)
        {
            m_levelOut.Init();
        }
    }

    private void OnEnable()
    {
        // Subscribes only if Game exists at enable time. A Game created later is never subscribed
        // to.
        if (Game.Instance)
        {
            Game.Instance.OnGameStateEntered += OnGameStateEntered;
        }
    }

    private void OnDisable()
    {
        if (Game.Instance)
        {
            Game.Instance.OnGameStateEntered -= OnGameStateEntered;
        }
    }

    public void OnGameStateEntered(GameState a_gameState)
    {
        // Only the level-out state switches the music.
        if (m_levelOut != null && a_gameState is GameState_Level_Out)
        {
            MusicManager.Instance.Replace(m_levelOut);
        }
    }

    public void TriggerLevelOut()
    {
        if (m_levelOut != null)
        {
            Debug.Log("Triggering Out Music");
            MusicManager.Instance.Replace(m_levelOut);
        }
    }
}
