/// <summary>
/// Turns a Context value into the object it names. Self is the acting object; Target is whatever
/// the acting object's AIController currently targets. The Condition overloads reach the actor
/// through the Fentera.Action that owns the condition and read that action's cached actor
/// properties. The GameObject overloads look components up on the given object. Every Target branch
/// yields null when the controller is not an AIController or has no target. Any value outside the
/// enum throws ArgumentOutOfRangeException.
/// </summary>
public static class BehaviourUtils
{
    /// <summary>
    /// Owner has the same underlying value as Self, so passing Owner takes the Self branch of every
    /// switch below. A separate Owner case label would not compile.
    /// </summary>
    public enum Context
    {
        Self,
        Target,
        Owner = Self,
    }

    /// <summary>
    /// Requires the condition's Owner to be a Fentera.Action; otherwise the as cast yields null and
    /// reading Actor throws NullReferenceException.
    /// </summary>
    public static Actor GetActor( Condition a_condition )
    {
        var action = a_condition.Owner as Fentera.Action;
        return action.Actor;
    }

    /// <summary>
    /// Unlike GetActor, this returns null instead of throwing when the owner is not an Action.
    /// </summary>
    public static Fentera.Action GetAction( Condition a_condition )
    {
        return a_condition.Owner as Fentera.Action;
    }

    /// <summary>
    /// Self is the action's ActorObject; Target is the GameObject of the AI target.
    /// </summary>
    public static UnityEngine.GameObject GetContext( Condition a_condition, Context a_context )
    {
        var action = a_condition.Owner as Fentera.Action;
        switch ( a_context )
        {
            case Context.Self:
                return action.ActorObject;

            case Context.Target:
                // Only AI-driven actors have a target here; any other Controller type falls
                // through to null.
                var actorControl = action.ActorController;
                var aiControl = actorControl as AIController;
                // ReferenceEquals checks only for a true null reference and bypasses Unity's
                // overloaded equality, so a destroyed but still referenced target counts as
                // present.
                if ( !object.ReferenceEquals( aiControl, null ) )
                {
                    var target = aiControl.Target;
                    return object.ReferenceEquals( target, null ) ? null : target.gameObject;
                }
                else
                {
                    return null;
                }

            default:
                // Reached only when an integer outside the defined values is cast to Context.
                throw new System.ArgumentOutOfRangeException( "a_context" );
        }
    }

    /// <summary>
    /// Same resolution as GetContext, but returns the Controller: the action's ActorController for
    /// Self and the target's Controller for Target.
    /// </summary>
    public static Controller GetContextController( Condition a_condition, Context a_context )
    {
        var action = a_condition.Owner as Fentera.Action;
        switch ( a_context )
        {
            case Context.Self:
                return action.ActorController;

            case Context.Target:
                var actorControl = action.ActorController;
                var aiControl = actorControl as AIController;
                if ( !object.ReferenceEquals( aiControl, null ) )
                {
                    var target = aiControl.Target;
                    return object.ReferenceEquals( target, null ) ? null : target.Controller;
                }
                else
                {
                    return null;
                }

            default:
                throw new System.ArgumentOutOfRangeException( "a_context" );
        }
    }

    /// <summary>
    /// For Target, the AI target is itself the Targetable, so no component lookup is needed.
    /// </summary>
    public static Targetable GetContextTargetable( Condition a_condition, Context a_context )
    {
        var action = a_condition.Owner as Fentera.Action;
        switch ( a_context )
        {
            case Context.Self:
                return action.ActorTargetable;

            case Context.Target:
                var actorControl = action.ActorController;
                var aiControl = actorControl as AIController;
                if ( !object.ReferenceEquals( aiControl, null ) )
                {
                    var target = aiControl.Target;
                    return object.ReferenceEquals( target, null ) ? null : target;
                }
                else
                {
                    return null;
                }

            default:
                throw new System.ArgumentOutOfRangeException( "a_context" );
        }
    }

    /// <summary>
    /// Returns the Destroyable: the action's ActorDestroyable for Self or the target's Destroyable
    /// property for Target.
    /// </summary>
    public static Destroyable GetContextDestroyable( Condition a_condition, Context a_context )
    {
        var action = a_condition.Owner as Fentera.Action;
        switch ( a_context )
        {
            case Context.Self:
                return action.ActorDestroyable;

            case Context.Target:
                var actorControl = action.ActorController;
                var aiControl = actorControl as AIController;
                if ( !object.ReferenceEquals( aiControl, null ) )
                {
                    var target = aiControl.Target;
                    return object.ReferenceEquals( target, null ) ? null : target.Destroyable;
                }
                else
                {
                    return null;
                }

            default:
                throw new System.ArgumentOutOfRangeException( "a_context" );
        }
    }

    /// <summary>
    /// Returns the Protection: the action's ActorProtection for Self or the target's Protection
    /// property for Target.
    /// </summary>
    public static Protection GetContextProtection( Condition a_condition, Context a_context )
    {
        var action = a_condition.Owner as Fentera.Action;
        switch ( a_context )
        {
            case Context.Self:
                return action.ActorProtection;

            case Context.Target:
                var actorControl = action.ActorController;
                var aiControl = actorControl as AIController;
                if ( !object.ReferenceEquals( aiControl, null ) )
                {
                    var target = aiControl.Target;
                    return object.ReferenceEquals( target, null ) ? null : target.Protection;
                }
                else
                {
                    return null;
                }

            default:
                throw new System.ArgumentOutOfRangeException( "a_context" );
        }
    }

    /// <summary>
    /// Self uses the action's cached Actor. Target has no such property, so it searches the
    /// target's GameObject with GetComponent, which yields null when no Actor is there.
    /// </summary>
    public static Actor GetContextActor( Condition a_condition, Context a_context )
    {
        var action = a_condition.Owner as Fentera.Action;
        switch ( a_context )
        {
            case Context.Self:
                return action.Actor;

            case Context.Target:
                var actorControl = action.ActorController;
                var aiControl = actorControl as AIController;
                if ( !object.ReferenceEquals( aiControl, null ) )
                {
                    var targetable = aiControl.Target;
                    if ( object.ReferenceEquals( targetable, null ) )
                    {
                        return null;
                    }
                    return targetable.GetComponent<Actor>();
                }
                else
                {
                    return null;
                }

            default:
                throw new System.ArgumentOutOfRangeException( "a_context" );
        }
    }

    /// <summary>
    /// Overload for callers that have no Condition. Self returns a_this unchanged, and Target looks
    /// for a Controller on a_this itself.
    /// </summary>
    public static UnityEngine.GameObject GetContext( UnityEngine.GameObject a_this, Context a_context )
    {
        switch ( a_context )
        {
            case Context.Self:
                return a_this;

            case Context.Target:
                // The base Controller is fetched and then cast, so an a_this whose Controller is
                // not an AIController yields null for Target.
                var actorControl = a_this.GetComponent<Controller>();
                var aiControl = actorControl as AIController;
                if ( !object.ReferenceEquals( aiControl, null ) )
                {
                    var target = aiControl.Target;
                    return object.ReferenceEquals( target, null ) ? null : target.gameObject;
                }
                else
                {
                    return null;
                }

            default:
                throw new System.ArgumentOutOfRangeException( "a_context" );
        }
    }

    /// <summary>
    /// Fetches component T from a_this or from the target's GameObject, and returns null when that
    /// object lacks T. For example, GetContext&lt;Actor&gt;(go, Context.Target) returns the Actor
    /// on go's AI target.
    /// </summary>
    public static T GetContext< T >( UnityEngine.GameObject a_this, Context a_context ) where T : UnityEngine.Component
    {
        switch ( a_context )
        {
            case Context.Self:
                return a_this.GetComponent< T >();

            case Context.Target:
                var actorControl = a_this.GetComponent<Controller>();
                var aiControl = actorControl as AIController;
                if ( !object.ReferenceEquals( aiControl, null ) )
                {
                    var target = aiControl.Target;
                    return object.ReferenceEquals( target, null ) ? null : target.GetComponent< T >();
                }
                else
                {
                    return null;
                }

            default:
                throw new System.ArgumentOutOfRangeException( "a_context" );
        }
    }

    /// <summary>
    /// Same as the Condition overload, except that Self looks up Targetable on a_this.
    /// </summary>
    public static Targetable GetContextTargetable( UnityEngine.GameObject a_this, Context a_context )
    {
        switch ( a_context )
        {
            case Context.Self:
                return a_this.GetComponent<Targetable>();

            case Context.Target:
                var actorControl = a_this.GetComponent<Controller>();
                var aiControl = actorControl as AIController;
                if ( !object.ReferenceEquals( aiControl, null ) )
                {
                    var target = aiControl.Target;
                    return object.ReferenceEquals( target, null ) ? null : target;
                }
                else
                {
                    return null;
                }

            default:
                throw new System.ArgumentOutOfRangeException( "a_context" );
        }
    }
}
