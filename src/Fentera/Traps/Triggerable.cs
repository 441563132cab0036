/*
 * Defines the trigger and disable contract shared by traps and other scene objects, with static
 * helpers that apply either call to a whole array.
 */
namespace Fentera.Traps
{
    // Simple interface for triggering and disabling triggers as gameplay states change.
    public abstract class Triggerable : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Each implementation decides whether repeated calls have any effect.
        /// </summary>
        public abstract void Trigger();
        public abstract void Disable();

        /// <summary>
        /// Null arrays and null entries are skipped, and the calls run in array order.
        /// </summary>
        public static void TriggerTriggers(Triggerable[] a_triggers)
        {
            if (a_triggers == null)
            {
                return;
            }

            for (int i = 0; i < a_triggers.Length; i++)
            {
                if (a_triggers[i] == null)
                {
                    continue;
                }

                a_triggers[i].Trigger();
            }
        }

        /// <summary>
        /// Uses the same traversal as TriggerTriggers, but calls Disable instead.
        /// </summary>
        public static void DisableTriggers(Triggerable[] a_triggers)
        {
            if (a_triggers == null)
            {
                return;
            }

            for (int i = 0; i < a_triggers.Length; i++)
            {
                if (a_triggers[i] == null)
                {
                    continue;
                }

                a_triggers[i].Disable();
            }
        }
    }
}
