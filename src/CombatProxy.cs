/*
 * Base behaviour for a combat proxy that carries a CombatEffectProxy's effects onto targets.
 * Engage stores the effect, target and origin, copies the source's team, subscribes to the source,
 * action or buff events the effect is managed by, notifies an observing container, raises the
 * active counter and plays the start effect before the subclass hooks. Subclasses choose targets
 * with IsTarget and apply effects through ApplyEffects, which counts applications. Disengage
 * undoes those steps and destroys the game object; it runs when a managing event fires or when
 * LateUpdate finds the application limit reached.
 */
using System;
using UnityEngine;

[RequireComponent( typeof( Targetable ) )]
/// <summary>
/// The base class of all combat proxies. This is responsible for applying effects to affected targets. 
/// </summary>
public abstract class CombatProxy : MonoBehaviour {
    #region Properties

    /// <summary>
    /// Created in Awake from m_modelPrefab with this transform passed to Model.Create; stays null
    /// without a prefab, and the start, stop and miss effects trigger on it.
    /// </summary>
    protected Model m_model     = null;
	private CombatEffectProxy	m_effect	= null;
	private CombatTarget		m_target	= default;
	private Transform			m_origin	= null;
	private int					m_index		= 0;
    private bool                m_hasTriggeredStopEffect = false;	

    /// <summary>
    /// Added to the m_activeCounterId counter on Engage and subtracted on Disengage, so the counter
    /// tracks proxies currently engaged under that id.
    /// </summary>
    private const int ACTIVE_COUNTER_DELTA = 1;

    /// <summary>
    /// The four relationship flags (enemies, neutrals, allies, player) are alternatives in
    /// IsTarget: a target passes if any enabled one matches.
    /// </summary>
    [SerializeField]
    private bool            m_canTargetEnemies  = true;
    [SerializeField]
    private bool            m_canTargetNeutrals = false;
    [SerializeField]
    private bool            m_canTargetAllies   = false;
    [SerializeField]
    private bool            m_canTargetSelf     = false;
    [SerializeField]
    private bool            m_canTargetPlayer   = false;
    [SerializeField]
    private bool            m_canTargetDead     = false;
    [SerializeField]
    private bool            m_canTargetHidden   = false;
    [SerializeField]
    private bool            m_canTargetWhileSpawning   = true;
    /// <summary>
    /// Negative means unlimited; IsTarget rejects targets once the count reaches a limit of zero or
    /// more, and LateUpdate disengages only for positive limits.
    /// </summary>
    [SerializeField]
    private int             m_maxEffectApplications    = -1;
    [SerializeField]
    protected Model         m_modelPrefab       = null;
    [SerializeField]
    protected EffectSet     m_effectSet         = null;
    [SerializeField]
    protected string        m_activeCounterId   = null;

    /// <summary>
    /// Incremented by ApplyEffects and reset to zero by Engage and Disengage.
    /// </summary>
    private int             m_effectApplications   = 0;

    public Model Model {
        get { return m_model; }
    }

	public CombatEffectProxy Effect {
		get { return m_effect; }
		protected set { m_effect = value; }
	}
	
	public CombatTarget Target {
		get { return m_target; }
		protected set { m_target = value; }
	}
	
	public Transform Origin {
		get { return m_origin; }
	}
	
	public virtual bool BlocksAI {
		get { return true; }
	}
	
	protected Targetable Targetable {
		get { return GetComponent<Targetable>(); }
	}	
	
	protected int Index {
		get { return m_index; }
	}

    protected int EffectApplications {
        get { return m_effectApplications; }
    }

    public bool CanTargetAllies {
        get { return m_canTargetAllies; }
        set { m_canTargetAllies = value; }
    }

    public bool CanTargetEnemies {
        get { return m_canTargetEnemies; }
        set { m_canTargetEnemies = value; }
    }

    public bool CanTargetPlayer {
        get { return m_canTargetPlayer; }
        set { m_canTargetPlayer = value; }
    }
    #endregion

    ///////////////////////////////////////////////////////////////////////////////

    #region Methods

    protected virtual void Awake() {
        if ( m_modelPrefab ) {
            m_model = global::Model.Create( m_modelPrefab , transform , null , null );
        }

        if ( m_effectSet ) {
            m_effectSet.Init();
        }
    }
	
	protected virtual void LateUpdate() {
		if ( m_maxEffectApplications > 0 && m_effectApplications >= m_maxEffectApplications ) {
			Disengage();
		}
	}

    public void Attach( Transform a_transform , string a_node) {
        Transform transform = a_transform;
		
		// With a node name, the proxy attaches to that node of the transform's model; if no model
		// is found it parents to a_transform itself, and a null node result leaves it unparented.
		if ( !string.IsNullOrEmpty( a_node ) ) {
            Model model = a_transform.GetModel<Transform>();
			if ( model != null ) {
				transform = model.FindAttachNode( a_node );
			}
		}
		
		this.transform.parent = transform;
	}

    public void Engage( CombatEffectProxy a_effect , CombatTarget a_target , Transform a_origin ) {
		m_effect = a_effect;
		m_target = a_target;
		m_origin = a_origin;
		
		m_index = a_effect.Count;

		// Restarted so a limit counts only this engagement's applications.
		m_effectApplications = 0;

        // Copies the source's team onto this proxy's Targetable so team checks treat the proxy as
        // on the source's side.
        if ( Effect.Source != null && Targetable != null ) {
            Targetable.Team = Effect.Source.Team;
        }

        // Each subscription below is removed in Disengage under the same flag, so these flags must
        // not change while engaged or the handler stays attached.
        if ( Effect.IsManagedBySourceLifetime ) {
            Destroyable destroyable = Effect.Source.GetComponent<Destroyable>();
            if ( destroyable != null ) {
                destroyable.OnDestroyed += OnSourceDestroyed;
            }
        }
		
		if ( Effect.IsManagedBySourceHitBy ) {
			Controller controller = Effect.Source.GetComponent<Controller>();
			if ( controller != null ) {
				controller.OnHitBy += OnSourceHitBy;
			}
		}
		
		if ( Effect.IsManagedByActionLifetime ) {
			Fentera.Action action = Effect.Container as Fentera.Action;
			if ( action != null ) {
				action.OnComplete += OnActionCompleted;
			}
		}

        if ( Effect.IsManagedBySourceBuff ) {
            Controller controller = Effect.Source.GetComponent<Controller>();
            if ( controller != null ) {
                controller.OnBuffRemoved += OnSourceBuffRemoved;
            }
        }

        ICombatProxyObserver observer = Effect.Container as ICombatProxyObserver;
        if ( observer != null ) {
            observer.OnProxyEngaged( this );
        }

        CombatManager.Instance.AddCounter( m_activeCounterId , ACTIVE_COUNTER_DELTA );

        TriggerStartEffect();

        OnEngage();
        OnPostEngage();
    }

    public void Disengage() {
		// No ApplyEffects call during the engagement counts as a miss, so the miss effect plays
		// before the stop effect.
		if ( m_effectApplications == 0 ) {
			TriggerMissEffect();
		}

        if ( Effect.IsManagedBySourceLifetime ) {
            Destroyable destroyable = Effect.Source.GetComponent<Destroyable>();
            if ( destroyable != null ) {
                destroyable.OnDestroyed -= OnSourceDestroyed;
            }
        }

		if ( Effect.IsManagedBySourceHitBy ) {
			Controller controller = Effect.Source.GetComponent<Controller>();
			if ( controller != null ) {
				controller.OnHitBy -= OnSourceHitBy;
			}
		}
		
		if ( Effect.IsManagedByActionLifetime ) {
			Fentera.Action action = Effect.Container as Fentera.Action;
			if ( action != null ) {
				action.OnComplete -= OnActionCompleted;
			}
		}

		if ( Effect.IsManagedBySourceBuff ) {
			Controller controller = Effect.Source.GetComponent<Controller>();
			if ( controller != null ) {
				controller.OnBuffRemoved -= OnSourceBuffRemoved;
			}
		}

        ICombatProxyObserver observer = Effect.Container as ICombatProxyObserver;
        if ( observer != null ) {
            observer.OnProxyDisengaged( this );
        }

		// Guarded so the stop effect fires at most once even if a subclass already triggered it.
		TriggerStopEffect();

        // With the count back at zero, LateUpdate's limit check can no longer call Disengage
        // again.
        m_effectApplications = 0;
		m_hasTriggeredStopEffect = false;
        CombatManager.Instance.AddCounter( m_activeCounterId , -ACTIVE_COUNTER_DELTA );

        OnDisengage();

        ObjectUtils.Destroy( gameObject );
    }

    public void TriggerImpactEffect( Model a_model ) {
        if ( m_effectSet ) {
            m_effectSet.Trigger( "impact" , a_model );
        }
    }
	
	protected void TriggerStartEffect() {
		if ( m_effectSet ) {
			m_effectSet.Trigger( "start" , m_model );
		}
	}
	
	protected void TriggerStopEffect() {
        if ( !m_hasTriggeredStopEffect ) {
		    m_hasTriggeredStopEffect = true;
			
			if ( m_effectSet ) {
			    m_effectSet.Trigger( "stop" , m_model );
		    }
        }
	}

    protected void TriggerMissEffect() {
        if ( m_effectSet ) {
            m_effectSet.Trigger( "miss" , m_model );
        }
    }

    /// <summary>
    /// Counts the application before applying, whatever CombatEffect.Apply returns, and passes its
    /// integer result through.
    /// </summary>
    protected int ApplyEffects( CombatTarget a_target , Transform a_origin ) {
		m_effectApplications++;
		
		return CombatEffect.Apply( Effect , a_target , a_origin );
	}
	
	
    protected void RevertEffects(CombatTarget a_target, int a_effectMask) {
        if ( Effect ) {
            CombatEffect.Revert(Effect, a_target, a_effectMask);
        }
    }

    protected virtual void OnEngage() {
    }

    protected virtual void OnPostEngage() {
    }

    protected virtual void OnDisengage() {
    }
	
	/// <summary>
	/// Checks run from cheap to costly, with the effect's own filters last: limit, active object,
	/// hidden, dead, self, relationship, spawning, then Effect.CheckFilters.
	/// </summary>
	protected bool IsTarget( Targetable a_target ) {
		if ( m_maxEffectApplications >= 0 && m_effectApplications >= m_maxEffectApplications ) {
			return false;
	    }
		
		if ( !a_target.gameObject.activeSelf ) {
			return false;
		}
		
		if ( !m_canTargetHidden && a_target.Hidden ) {
	        return false;
	    }
		
		if ( !m_canTargetDead && a_target.Destroyable != null && a_target.Destroyable.IsDead ) {
			return false;
		}
		
        // Self is rejected only here; with m_canTargetSelf set, the source still has to pass the
        // relationship check below.
        if ( a_target == Effect.Source && !m_canTargetSelf ) {
            return false;
        }

        // Example: with enemies disabled and player enabled, an enemy AI fails, yet the player
        // passes via the last test.
        if ( !m_canTargetEnemies || !Effect.Source.IsEnemy( a_target ) ) {
			if ( !m_canTargetNeutrals || !Effect.Source.IsNeutral( a_target ) ) {
				if ( !m_canTargetAllies || !Effect.Source.IsAlly( a_target ) ) {
					if ( !m_canTargetPlayer || a_target != Player.Instance.PlayerController.Targetable ) {
						return false;
					}
		        }
	        }
        }
		
		Actor actor = a_target.GetComponent<Actor>();
		// Spawn checks apply only when m_canTargetWhileSpawning is off; a target running
		// ActionSpawn or ActionSpawnAI or holding StimulusSpawn is then skipped.
		if ( actor != null && !m_canTargetWhileSpawning ) {
			if ( actor.GetRunningAction<ActionSpawn>() != null || 
				 actor.GetRunningAction<ActionSpawnAI>() != null ||
				 actor.HasStimuli<StimulusSpawn>() ) {
				return false;
			}
		}

		if ( !Effect.CheckFilters( a_target ) ) {
			return false;
		}

		return true;
	}
	
	private void OnSourceDestroyed( Destroyable destroyable , ICombatEffectContainer a_container ) {
		Disengage();
	}
	
	private void OnSourceHitBy( Hit a_hit ) {
		Disengage();
	}
	
	private void OnActionCompleted( Fentera.Action a_action ) {
		Disengage();
	}
	
	private void OnSourceBuffRemoved( CombatBuff a_buff , Controller a_controller ) {
		// Removal of other buffs is ignored; only a buff whose Effect matches
		// IsManagedBySourceBuff ends the proxy.
		if ( Effect.IsManagedBySourceBuff == a_buff.Effect ) {
			Disengage();
		}
	}
    #endregion
}
