// Stand-in for Unity's value types (vectors, quaternion, colour). Skeleton: the engine-core issue fills in
// the members with Unity's maths.
namespace UnityEngine
{
    public partial struct Vector2
    {
        public float x;
        public float y;
    }

    public partial struct Vector3
    {
        public float x;
        public float y;
        public float z;
    }

    public partial struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;
    }

    public partial struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;
    }
}
