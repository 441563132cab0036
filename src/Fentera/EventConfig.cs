/*
 * Empty component base that EventProcess<T> requires for its config type.
 */
using UnityEngine;

namespace Fentera
{
    public abstract class EventConfig : MonoBehaviour
    {
    }
}
