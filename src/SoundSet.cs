/*
 * Holds a list of clips and a selection mode that decides which clip plays next and whether it may
 * loop. CombatTier sets are not chosen from through SelectClip; SoundGroup reads Clips directly
 * instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundSet : MonoBehaviour
{
	public enum ClipSelection
	{
		Random,
		RandomExhaustive,
		Sequential,
		CombatTier,
		Once
	}


	[SerializeField]
	private ClipSelection m_clipSelection;

	[SerializeField]
	private AudioClip[] m_clips;
	private List<AudioClip> m_randomExhaustiveClips;
	private int m_sequentialClipIndex = 0;


	// Properties


	public AudioClip[] Clips
	{
		get { return m_clips; }
		set { m_clips = value; }
	}


	public bool IsCombatMusic
	{
		get
		{
			return m_clipSelection == ClipSelection.CombatTier;
		}
	}


	public bool CanLoop
	{
		get
		{
			switch (m_clipSelection)
			{
				case ClipSelection.Random:
				case ClipSelection.RandomExhaustive:
				case ClipSelection.Sequential:
					// These modes can loop only when there is exactly one clip. With more clips,
					// selection must move on each time a clip ends.
					return m_clips.Length == 1;
				case ClipSelection.CombatTier:
					return true;
				case ClipSelection.Once:
					return false;
			}

			throw new System.NotSupportedException();
		}
	}


	public bool Once
	{
		get
		{
			return m_clipSelection == ClipSelection.Once;
		}
	}


	// Methods


	public void Init()
	{
		m_sequentialClipIndex = 0;
	}


	public AudioClip SelectClip()
	{
		// An empty set gives null in every mode, including CombatTier.
		if (m_clips.Length == 0)
		{
			return null;
		}

		switch (m_clipSelection)
		{
			case ClipSelection.Random:
				return SelectRandomClip();
			case ClipSelection.RandomExhaustive:
				return SelectRandomExhaustiveClip();
			case ClipSelection.Sequential:
				return SelectSequentialClip();
			case ClipSelection.Once:
				// Once shares the sequential index, so repeated calls still advance through the
				// clips in order.
				return SelectSequentialClip();
			case ClipSelection.CombatTier:
				throw new System.InvalidOperationException();
		}

		throw new System.NotSupportedException();
	}


	private AudioClip SelectRandomClip()
	{
		int random = Random.Range(0, m_clips.Length);
		return m_clips[random];
	}


	private AudioClip SelectRandomExhaustiveClip()
	{
		// The pool is refilled from m_clips only when it is empty. With 3 clips, all 3 come out in
		// a random order before any repeats. Changing Clips does not reset a pool that has
		// started.
		if (m_randomExhaustiveClips == null)
		{
			m_randomExhaustiveClips = new List<AudioClip>();
		}

		if (m_randomExhaustiveClips.Count == 0)
		{
			m_randomExhaustiveClips.AddRange(m_clips);
		}

		int index = Random.Range(0, m_randomExhaustiveClips.Count);
		var clip = m_randomExhaustiveClips[index];
		m_randomExhaustiveClips.RemoveAt(index);

		return clip;
	}


	private AudioClip SelectSequentialClip()
	{
		var clip = m_clips[m_sequentialClipIndex++];
		// With 3 clips, calls return indices 0, 1, 2, then wrap to 0. Only Init resets the index
		// from outside.
		if (m_sequentialClipIndex >= m_clips.Length)
		{
			m_sequentialClipIndex = 0;
		}

		return clip;
	}
}
