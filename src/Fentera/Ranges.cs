/*
 * Picks a value from a min/max pair in one of two modes. In Discrete mode Value returns Min. In
 * Random mode it returns a sample drawn by the concrete subclass. Range<T> holds the shared fields
 * and mode switch, and its subclasses sample floats, NodeCanvas blackboard floats or Vector3s.
 * IntRange repeats the same pattern on its own so that its maximum can be included. Every class is
 * marked Serializable so Unity can store the public fields.
 */
using System;
using NodeCanvas.Framework;
using UnityEngine;

namespace Fentera
{
    /// <summary>
    /// Generic base class: subclasses only supply RandomValue, and Value decides whether to use it.
    /// </summary>
    [Serializable]
    public abstract class Range<T>
    {
        /// <summary>
        /// Defaults to Discrete, the enum's first value, so a new range returns Min until it is
        /// switched to Random.
        /// </summary>
        public ValueMode Mode;
        public T Min;
        public T Max;

        protected Range() { }

        protected Range( T a_min, T a_max )
        {
            Min = a_min;
            Max = a_max;
        }

        /// <summary>
        /// Only read when Mode is Random, so a subclass's sampling runs on demand each time Value
        /// is read.
        /// </summary>
        protected abstract T RandomValue { get; }

        public T Value
        {
            get
            {
                // Discrete mode ignores Max entirely.
                switch( Mode )
                {
                    case ValueMode.Discrete:
                        return Min;

                    case ValueMode.Random:
                        return RandomValue;

                    default:
                        // Reached only for a Mode outside the two declared values, such as an
                        // integer cast to the enum.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public enum ValueMode
        {
            Discrete,
            Random,
        }
    }

    [Serializable]
    public class FloatRange : Range<float>
    {
        public FloatRange() { }

        public FloatRange( float a_min, float a_max ) : base( a_min, a_max ) { }

        protected override float RandomValue
        {
            // The float overload of UnityEngine.Random.Range can return either bound, so both Min
            // and Max are possible results.
            get { return UnityEngine.Random.Range( Min, Max ); }
        }
    }

    [Serializable]
    public class BBFloatRange : Range<BBParameter<float>>
    {
        public BBFloatRange() { }

        public BBFloatRange( float a_min, float a_max )
        {
            Min = new BBParameter<float>( a_min );
            Max = new BBParameter<float>( a_max );
        }

        protected override BBParameter<float> RandomValue
        {
            // Reads the current value of both blackboard parameters on each call, so a changed
            // bound affects the next sample.
            get { return UnityEngine.Random.Range( Min.value, Max.value ); }
        }
    }

    [Serializable]
    public class IntRange
    {
        public ValueMode Mode;
        public int Min;
        public int Max;

        protected IntRange() { }

        protected IntRange( int a_min, int a_max )
        {
            Min = a_min;
            Max = a_max;
        }

        protected int RandomValue
        {
            // The int overload of UnityEngine.Random.Range never returns its upper bound, so
            // adding 1 makes Max reachable: Min 1 and Max 3 call Range(1, 4) and yield 1, 2 or 3.
            get { return UnityEngine.Random.Range( Min, Max + 1 ); }
        }

        public int Value
        {
            get
            {
                switch( Mode )
                {
                    case ValueMode.Discrete:
                        return Min;

                    case ValueMode.Random:
                        return RandomValue;
                    
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Dividing by 2f keeps the fraction: Min 1 and Max 2 give 1.5, not 1.
        /// </summary>
        public float Average { get { return ( Max + Min ) / 2f; } }

        public enum ValueMode
        {
            Discrete,
            Random,
        }
    }

    [Serializable]
    public class Vector3Range : Range<Vector3>
    {
        public Vector3Range() { }

        public Vector3Range( Vector3 a_min, Vector3 a_max ) : base( a_min, a_max ) { }

        protected override Vector3 RandomValue
        {
            get
            {
                // Each axis is sampled independently, so the result lies anywhere in the
                // axis-aligned box between Min and Max.
                float x = UnityEngine.Random.Range( Min.x, Max.x );
                float y = UnityEngine.Random.Range( Min.y, Max.y );
                float z = UnityEngine.Random.Range( Min.z, Max.z );

                return new Vector3( x, y, z );
            }
        }
    }
}
