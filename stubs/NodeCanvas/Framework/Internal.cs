// Stand-in for NodeCanvas.Framework.Internal and the graph's editor data: a parameter of a type chosen at
// edit time (BBObjectParameter), the placeholders for tasks whose type is gone (MissingAction,
// MissingCondition), a graph's serialized form (GraphSerializationData) and its canvas groups. They hold what
// the game's converters read and write; and the reflected calls (ReflectedAction, ReflectedFunction).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NodeCanvas.Framework
{
    [Serializable]
    public class CanvasGroup
    {
        public string name;
        public Rect rect;
    }
}

namespace NodeCanvas.Framework.Internal
{
    // A reflected method call with an argument or a return value of type T; the game only names them in its list of
    // generic types to compile ahead of time, and calls nothing on them.
    public class ReflectedAction<T> { }

    /// <summary>
    /// Both reflected classes are empty in this stub; in NodeCanvas they wrap a method and call it
    /// through reflection.
    /// </summary>
    public class ReflectedFunction<T> { }

    [Serializable]
    public class BBObjectParameter : BBParameter<object>
    {
        public Type _type = typeof(object);

        public override Type varType { get { return _type; } }
    }

    // Stands for an action whose type no longer exists; it fails when run.
    [Serializable]
    public class MissingAction : ActionTask
    {
        public string missingType;
        public string recoveryState;

        protected override string info { get { return "Missing Action: " + missingType; } }

        protected override void OnExecute() { EndAction(false); }
    }

    [Serializable]
    public class MissingCondition : ConditionTask
    {
        public string missingType;
        public string recoveryState;

        protected override string info { get { return "Missing Condition: " + missingType; } }

        protected override bool OnCheck() { return false; }
    }

    [Serializable]
    public class GraphSerializationData
    {
        public float version;
        public Type type;
        public string name;
        public string comments;
        public List<Node> nodes = new List<Node>();
        public List<Connection> connections = new List<Connection>();
        public Node primeNode;
        public List<CanvasGroup> canvasGroups;
        public IBlackboard localBlackboard;
    }
}
