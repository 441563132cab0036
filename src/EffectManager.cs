/*
 * Scene singleton: Awake publishes it and OnDestroy clears it. Each Update first culls surface
 * effects by distance to the player, then destroys finished root controllers, then releases effect
 * instances whose minimum duration and references allow it. Root controllers register on enable
 * and unregister on disable; Effect registers instances that have a minimum duration.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : MonoBehaviour, IGlobalSingleton
{
	private void Awake()
	{
		EffectManager.m_instance = this;
	}

	private void OnDestroy()
	{
		EffectManager.m_instance = null;
	}

	private void Update()
	{
		this.UpdateSurfaceEffects();
		// Walks backwards so entries that drop out of the list while it runs don't shift ones not
		// yet visited.
		for (int i = this.m_effectControllers.size - 1; i >= 0; i--)
		{
			EffectController effectController = this.m_effectControllers[i];
			if (effectController.IsDone)
			{
				// Detaches from its instance before destruction so the instance no longer lists
				// it.
				effectController.RemoveFromInstance();
				ObjectUtils.Destroy(effectController.gameObject);
			}
		}
		// Backwards because RemoveAt removes the current entry.
		for (int j = this.m_effectInstances.Count - 1; j >= 0; j--)
		{
			EffectInstance effectInstance = this.m_effectInstances[j];
			if (effectInstance.CanRemove)
			{
				effectInstance.RemoveAll(effectInstance.SourceEffect.ForceDestroyOnRemove);
				effectInstance.Model.Remove(effectInstance);
				this.m_effectInstances.RemoveAt(j);
			}
		}
	}

	public void Add(SurfaceEffects a_surfaceEffects)
	{
		this.m_surfaceEffects.Add(a_surfaceEffects);
		// A newly added surface effect starts culled until the next Update ranks it.
		a_surfaceEffects.IsCulled = true;
	}

	public void Remove(SurfaceEffects a_surfaceEffects)
	{
		a_surfaceEffects.IsCulled = false;
		this.m_surfaceEffects.Remove(a_surfaceEffects);
	}

	public void Add(EffectController a_effectController)
	{
		this.m_effectControllers.Add(a_effectController);
	}

	public void Remove(EffectController a_effectController)
	{
		this.m_effectControllers.Remove(a_effectController);
	}

	public void Add(EffectInstance a_effectInstance)
	{
		this.m_effectInstances.Add(a_effectInstance);
	}

	public void Remove(EffectInstance a_effectInstance)
	{
		this.m_effectInstances.Remove(a_effectInstance);
	}

	private void UpdateSurfaceEffects()
	{
		Vector3 vector = Vector3.zero;
		// Without a player, distances are measured from the world origin.
		PlayerController instance = PlayerController.Instance;
		if (!object.ReferenceEquals(instance, null))
		{
			vector = instance.transform.position;
		}
		float x = vector.x;
		float z = vector.z;
		int size = this.m_surfaceEffects.size;
		// Below the threshold nothing is culled. Above it, the effects are insertion-sorted by
		// squared XZ distance and those beyond the threshold rank are culled. For example, with
		// the threshold at 8 and 10 effects, the two farthest are culled.
		if (size > this.m_surfaceEffectCullThreshold)
		{
			for (int i = 0; i < size; i++)
			{
				SurfaceEffects surfaceEffects = this.m_surfaceEffects[i];
				float a_distanceSq = 0f;
				int j = 0;
				// Effects that ignore culling keep distance 0 and j 0, so they are inserted at the
				// front and always fall inside the threshold.
				if (!surfaceEffects.IgnoreCulling)
				{
					Vector3 position = surfaceEffects.transform.position;
					float dx = position.x - x;
					float dz = position.z - z;
					a_distanceSq = dx * dx + dz * dz;
					for (int k = this.m_orderedSurfaceEffects.size; j < k; j++)
					{
						EffectManager.SurfaceEffectsInfo surfaceEffectsInfo = this.m_orderedSurfaceEffects[j];
						// Breaking only on a strictly greater distance places ties after existing
						// entries.
						if (surfaceEffectsInfo.DistanceSq > a_distanceSq)
						{
							break;
						}
					}
				}
				this.m_orderedSurfaceEffects.Insert(j, new EffectManager.SurfaceEffectsInfo(surfaceEffects, a_distanceSq));
			}
			for (int l = 0; l < size; l++)
			{
				this.m_orderedSurfaceEffects[l].SurfaceEffects.IsCulled = (l >= this.m_surfaceEffectCullThreshold);
			}
			// The ordered list is scratch space rebuilt each frame.
			this.m_orderedSurfaceEffects.Clear();
		}
		else
		{
			for (int m = 0; m < size; m++)
			{
				SurfaceEffects surfaceEffects2 = this.m_surfaceEffects[m];
				surfaceEffects2.IsCulled = false;
			}
		}
	}

	public bool HasInstance
	{
		get
		{
			return EffectManager.m_instance != null;
		}
	}

	public static EffectManager Instance
	{
		get
		{
			return EffectManager.m_instance;
		}
	}

	private static EffectManager m_instance;

	[SerializeField]
	private int m_surfaceEffectCullThreshold = 8;

	private BetterList<SurfaceEffects> m_surfaceEffects = new BetterList<SurfaceEffects>
	{
		comparer = new ObjectUtils.ObjectRefComparer<SurfaceEffects>()
	};

	private BetterList<EffectManager.SurfaceEffectsInfo> m_orderedSurfaceEffects = new BetterList<EffectManager.SurfaceEffectsInfo>();

	private BetterList<EffectController> m_effectControllers = new BetterList<EffectController>
	{
		comparer = new ObjectUtils.ObjectRefComparer<EffectController>()
	};

	private List<EffectInstance> m_effectInstances = new List<EffectInstance>();

	private struct SurfaceEffectsInfo
	{
		public SurfaceEffectsInfo(SurfaceEffects a_surfaceEffects, float a_distanceSq)
		{
			this.SurfaceEffects = a_surfaceEffects;
			this.DistanceSq = a_distanceSq;
		}

		public SurfaceEffects SurfaceEffects;

		public float DistanceSq;
	}
}
