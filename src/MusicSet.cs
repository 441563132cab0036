/*
 * Holds per-set music settings read by MusicManager.CrossFade: fade-in and fade-out times, target
 * volume, an optional mixer group, and the delay after a clip ends before the next track. It also
 * implements IAsset, identifying itself by its GameObject name and a stored GUID.
 */
using System;
using UnityEngine;

using UnityEngine.Audio;

///Music data.
public class MusicSet : SoundSet, IAsset, ISerializationCallbackReceiver
{
    [SerializeField, HideInInspector] private string m_assetGuid;

    [SerializeField] private float m_nextTrackDelay;
    [SerializeField] private AudioMixerGroup m_audioMixerGroup;

    [SerializeField] private bool m_assetVisible;

    /// <summary>
    /// Fade times default to 3 s. A fade time of 0 makes the crossfade jump to full or silent at
    /// once.
    /// </summary>
    [SerializeField, Range(0, 1)] private float m_volume = 1;
    [SerializeField] private float m_fadeInTime = 3;
    [SerializeField] private float m_fadeOutTime = 3;

    public float FadeOutTime
    {
        get { return m_fadeOutTime; }
    }

    public float FadeInTime
    {
        get { return m_fadeInTime; }
    }

    public float NextTrackDelay
    {
        get { return m_nextTrackDelay; }
    }

    public float Volume
    {
        get { return m_volume; }
    }

    public AudioMixerGroup MixerGroup
    {
        get { return m_audioMixerGroup; }
    }
    
    #region IAsset

    public string AssetId
    {
        get { return gameObject.name; }
    }

    public string AssetGuid
    {
        get { return m_assetGuid; }
    }

    public void EditorSetAssetGuid(string a_guid)
    {
        m_assetGuid = a_guid;
    }

    public bool IsAssetVisible
    {
        get { return m_assetVisible; }
        set { m_assetVisible = value; }
    }

    #endregion // IAsset

    public void OnAfterDeserialize()
    {
    }

    public void OnBeforeSerialize()
    {
    }
}
