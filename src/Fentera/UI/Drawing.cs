using UnityEngine;

namespace Fentera.UI
{
    /// <summary>
    /// Draws lines in GUI space, for the debug graphs.
    /// </summary>
    public static class Drawing
    {
        private static Texture2D s_lineTexture;

        /// <summary>
        /// Draws a line of the given colour and width (in pixels) from a_start to a_end.
        /// </summary>
        public static void DrawLine( Vector2 a_start, Vector2 a_end, Color a_color, float a_width )
        {
            Vector2 direction = a_end - a_start;
            // A line shorter than 0.01 px is not drawn, which also skips a zero-length rect.
            if ( direction.sqrMagnitude < 0.0001f )
                return;

            // One white 1x1 texture is made once. GUI.color tints it to any colour.
            if ( s_lineTexture == null )
            {
                s_lineTexture = new Texture2D( 1, 1 );
                s_lineTexture.SetPixels( new[] { Color.white } );
                s_lineTexture.Apply();
            }

            // The matrix and colour are saved and restored below, so later GUI calls are not
            // rotated or tinted.
            Matrix4x4 matrix = GUI.matrix;
            Color color = GUI.color;
            GUI.color = a_color;

            // A flat rect along x from the start, turned onto the line
            float angle = Mathf.Atan2( direction.y, direction.x ) * Mathf.Rad2Deg;
            GUIUtility.RotateAroundPivot( angle, a_start );
            // The rect is centred on the line across its width. For example, (0,0) to (30,40)
            // gives a 50 px rect turned about 53.1°.
            GUI.DrawTexture( new Rect( a_start.x, a_start.y - a_width * 0.5f, direction.magnitude, a_width ), s_lineTexture, ScaleMode.StretchToFill, true );

            GUI.matrix = matrix;
            GUI.color = color;
        }
    }
}
