using UnityEngine;

/// <summary>
/// Angle helpers for turning and moving actors.
/// </summary>
public static class MathUtils
{
    /// <summary>
    /// The angle in degrees (0 to 180) between two directions.
    /// </summary>
    public static float QuickAngle(this Vector3 a_from, Vector3 a_to)
    {
        // The square root of the product of squared lengths gives |a|·|b| without normalising
        // either vector.
        float lengths = Mathf.Sqrt(a_from.sqrMagnitude * a_to.sqrMagnitude);
        // A zero-length input has no direction, so the angle is taken as 0 rather than dividing by
        // zero.
        if (lengths < 1e-6f)
            return 0.0f;

        // The clamp keeps Acos from getting a cosine rounded just past ±1, which would give NaN.
        return Mathf.Acos(Mathf.Clamp(Vector3.Dot(a_from, a_to) / lengths, -1.0f, 1.0f)) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// The angle in degrees (-180 to 180) to turn about the up axis from one direction to another; positive turns
    /// right.
    /// </summary>
    public static float SignedAngle(Vector3 a_from, Vector3 a_to)
    {
        float angle = QuickAngle(new Vector3(a_from.x, 0.0f, a_from.z), new Vector3(a_to.x, 0.0f, a_to.z));
        // This is the Y component of from × to. With from forward (0,0,1) and to right (1,0,0) it
        // is 1, so a right turn is positive.
        float cross = a_from.z * a_to.x - a_from.x * a_to.z;
        return cross < 0.0f ? -angle : angle;
    }

    /// <summary>
    /// An angle in degrees brought into 0 to 360.
    /// </summary>
    public static float WrapDegrees(float a_degrees)
    {
        a_degrees %= 360.0f;
        // The % operator keeps the dividend's sign, so -90 stays -90 and is then shifted to 270.
        return a_degrees < 0.0f ? a_degrees + 360.0f : a_degrees;
    }

    /// <summary>
    /// Smooth damping of a direction given as -1 to 1 (a signed angle over 180 degrees), where -1 and 1 meet: it
    /// takes the short way round.
    /// </summary>
    public static float SignedSmoothDamp(float a_current, float a_target, ref float a_velocity, float a_smoothTime)
    {
        float delta = a_target - a_current;
        // A gap over 1 is shorter the other way round. From 0.9 to -0.9 the delta of -1.8 becomes
        // 0.2.
        if (delta > 1.0f)
            delta -= 2.0f;
        else if (delta < -1.0f)
            delta += 2.0f;

        float result = Mathf.SmoothDamp(a_current, a_current + delta, ref a_velocity, a_smoothTime);
        // A step past the seam is wrapped back into range, so 1.05 becomes -0.95.
        if (result > 1.0f)
            result -= 2.0f;
        else if (result < -1.0f)
            result += 2.0f;
        return result;
    }

    /// <summary>
    /// The letter for an index: 0 is 'A'.
    /// </summary>
    public static char IntToChar(int a_index)
    {
        // Index 25 gives 'Z'; larger indices run on past the letters.
        return (char)('A' + a_index);
    }
}
