// Stand-in for the Unity engine's core object model (UnityEngine.Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour, ScriptableObject). Skeleton: the engine-core issue fills in the members.
namespace UnityEngine
{
    public partial class Object
    {
    }

    public sealed partial class GameObject : Object
    {
    }

    public partial class Component : Object
    {
    }

    public partial class Transform : Component
    {
    }

    public partial class Behaviour : Component
    {
    }

    public partial class MonoBehaviour : Behaviour
    {
    }

    public partial class ScriptableObject : Object
    {
    }
}
