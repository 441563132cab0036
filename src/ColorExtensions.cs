/// <summary>
/// Scales only the alpha: a colour with alpha 0.8 faded by 0.5 gets alpha 0.4, and RGB stays the
/// same.
/// </summary>
public static class ColorExtensions
{
    public static UnityEngine.Color Fade( this UnityEngine.Color a_this, float a_a )
    {
        return new UnityEngine.Color( a_this.r, a_this.g, a_this.b, a_this.a * a_a );
    }
}
