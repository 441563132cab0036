/*
 * Draws a bar or line graph of a float series inside the current GUILayout flow, so it must run
 * from IMGUI code such as OnGUI. It reserves an expanding background block, reads that block's
 * rect back, and scales the newest samples that fit its width against 1.25 times their maximum.
 * Bars go through Drawing.DrawLine, while line segments and level markers are drawn with
 * immediate-mode GL in screen pixels. A lazily created material is shared by both GL paths.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fentera.UI
{
    public static class Graphing
    {
        private static Material s_lineMaterial;
        /// <summary>
        /// Created on first use and then reused by every later call.
        /// </summary>
        private static Material LineMaterial
        {
            get
            {
                if ( s_lineMaterial == null )
                {
                    // Shader.Find returns null when the shader is not included in the build, so
                    // UI/Default is used as a fallback.
                    var shader = Shader.Find( "Unlit/Color" );
                    if ( shader == null )
                    {
                        Debug.LogError( "Please add Unlit/Color shader to Always Include Shader in graphics settings. Required for graph drawing." );
                        shader = Shader.Find( "UI/Default" );
                    }
                    s_lineMaterial = new Material( shader );
                }
                return s_lineMaterial; ;
            }
        }
        /// <summary>
        /// Draws a graph using guilayout.
        /// </summary>
        /// <param name="a_resolution">Size of each sample</param>
        public static void DrawGraph( string a_name, GraphType a_graphType, int a_resolution, GraphLevelLabel[] a_levelLabels, bool a_displayCurrentValue, List<float> a_graphData )
        {
            if ( !string.IsNullOrEmpty( a_name ) )
            {
                GUILayout.BeginHorizontal();
                GUILayout.FlexibleSpace();
                GUILayout.Label( a_name, "ObjectPickerLargeStatus" );
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                // The negative space pulls the graph up against the title.
                GUILayout.Space( -7 );
            }
            // Null or empty data shows a placeholder and returns before any graph layout is
            // reserved.
            if ( a_graphData == null || a_graphData.Count == 0 )
            {
                GUILayout.BeginHorizontal();
                GUILayout.FlexibleSpace();
                GUILayout.Label( "No Data" );
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                return;
            }

            // This is an empty group that expands to fill the space; it exists only so GetLastRect
            // can return the area to draw into.
            GUILayout.BeginVertical( "flow background", GUILayout.ExpandHeight( true ), GUILayout.ExpandWidth( true ) );
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();

            Rect lastRect = GUILayoutUtility.GetLastRect();

            float graphWidth = lastRect.width;
            // The resolution is the number of pixels per sample, clamped to at least 1. Bars leave
            // a 2 px gap, so a resolution of 8 gives 6 px bars.
            float graphResolution = Mathf.Max( a_resolution, 1 );
            float barWidth = Mathf.Max( graphResolution - 2, 1 );
            int xIncrement = 1;

            // Only as many newest samples as fit the width are drawn. For example, 400 px at 8 px
            // per sample gives 50 samples, capped at the number of samples available.
            int drawCount = (int)( graphWidth / graphResolution / xIncrement );
            drawCount = Mathf.Min( drawCount, a_graphData.Count );

            //Calculate the max, the scale is graduated by this
            float gMax = float.MinValue;
            // The maximum is taken over the visible (newest) samples only, so the scale follows
            // what is on screen.
            for ( int i = a_graphData.Count - 1; i >= a_graphData.Count - drawCount; i-- )
            {
                if ( a_graphData[i] > gMax )
                    gMax = a_graphData[i];
            }

            // Adding 25% headroom puts the tallest visible sample at 80% of the height. A maximum
            // of 40 gives gMax 50, so the sample 40 sits at 0.8.
            gMax *= 1.25f;

            // Each segment between two consecutive samples uses two vertices, so 50 samples need
            // 98.
            int lineVertexCount = Mathf.Max( 0, ( drawCount - 1 ) * 2 );
            Vector3[] lineVertices = new Vector3[lineVertexCount];
           
            // Drawing starts at the bottom-right corner and walks left from the newest sample to
            // the oldest.
            Vector2 currentPos = new Vector2( lastRect.xMax, lastRect.yMax );
            Vector2 lastPos = Vector2.zero;
            //Loop in reverse
            for ( int i = 0; i < drawCount; i++ )
            {
                float y = a_graphData[a_graphData.Count - 1 - i];

                float perc = y / gMax;
                Vector2 yPos = new Vector2( currentPos.x, currentPos.y - lastRect.height * perc );
                
                if ( a_graphType == GraphType.Line )
                {
                    // Each segment joins the previous point, which is newer and further right, to
                    // the current one.
                    if ( i > 0 )
                    {
                        lineVertices[( i - 1 ) * 2] = lastPos;
                        lineVertices[( i - 1 ) * 2 + 1] = yPos;
                    }
                }
                else
                {
                    Drawing.DrawLine( currentPos, yPos, new Color( 0.5f, 1, 0.6f, 0.25f ), barWidth );
                }
                // Steps one resolution width to the left for the next, older sample.
                currentPos.x -= graphResolution * xIncrement;
                lastPos = yPos;
            }


            int maxLabelCount = 0;
            // At most three level labels are drawn. Labels rejected for being out of range do not
            // count toward the limit.
            int totalLabels = 3;

            if ( a_levelLabels != null )
            {
                for ( int i = 0; i < a_levelLabels.Length; i++ )
                {
                    var level = a_levelLabels[i];
                    // Dividing the level by gMax gives its height fraction on the same scale as
                    // the samples.
                    if ( DrawGraphLevelLabel( lastRect, level.Level / gMax, ref a_levelLabels[i] ) )
                    {
                        maxLabelCount++;
                    }
                    if ( maxLabelCount >= totalLabels )
                        break;
                }
            }

            if ( a_graphType == GraphType.Line && lineVertices.Length >= 2 )
            {
                // The color must be set before SetPass, which applies the material for the GL
                // calls that follow.
                LineMaterial.color = new Color( 0.5f, 0.8f, 1, 0.95f );
                GL.PushMatrix();
                LineMaterial.SetPass( 0 );
                GL.LoadPixelMatrix();
                GL.Begin( GL.LINES );
                for ( int i = 0; i < lineVertices.Length; i += 2 )
                {
                    Vector2 v1 = lineVertices[i];
                    Vector2 v2 = lineVertices[i + 1];
                    // GL.LoadPixelMatrix puts y = 0 at the bottom, so GUI y (top-down) is flipped.
                    // The fixed -50 y and +20 x offsets match the ones in DrawGraphLevelLabel and
                    // must change together.
                    v1.y = Screen.height - v1.y - 50;
                    v2.y = Screen.height - v2.y - 50;

                    const float x = 20;
                    v1.x += x;
                    v2.x += x;

                    GL.Vertex( v1 );
                    GL.Vertex( v2 );
                }
                GL.End();
                GL.PopMatrix();


            }

            if ( a_displayCurrentValue )
            {
                float currentValue = a_graphData[a_graphData.Count - 1];
                float perc = currentValue / gMax;

                // The "0." format rounds to a whole number, so 123.6 shows as "124".
                string text = currentValue.ToString( "0." );

                var currentPosition = new Vector2( (int)lastRect.xMax, (int)( lastRect.yMax - lastRect.height * perc ) );
                var textSize = GUI.skin.GetStyle( "ProfilerBadge" ).CalcSize( new GUIContent( text ) );

                var currentPosNew = currentPosition;
                currentPosNew.x -= 5;
                // Shifts the badge left so its right edge sits 5 px inside the graph's right edge.
                currentPosNew.x -= textSize.x;
                GUI.Label( new Rect( currentPosNew, textSize ), text, "ProfilerBadge" );
            }
        }

        /// <summary>
        /// Returns false without drawing when the fraction is below 0 or above 0.95. For example,
        /// with gMax 600 a 500 level (0.83) is drawn but a 750 level (1.25) is not. Otherwise it
        /// draws a full-width line with the label 5 px right of it and 15 px above it.
        /// </summary>
        private static bool DrawGraphLevelLabel( Rect a_rect, float a_alpha, ref GraphLevelLabel a_level )
        {
            if ( a_alpha > 0.95f || a_alpha < 0.0f )
                return false;

            Color lineColor = a_level.Color;

            Vector2 linePosition = new Vector2( (int)a_rect.xMin, (int)( a_rect.yMax - a_rect.height * a_alpha ) );
            Vector2 lineEnd = new Vector2( (int)a_rect.xMax, (int)( a_rect.yMax - a_rect.height * a_alpha ) );

            Vector2 v1 = linePosition;
            Vector2 v2 = lineEnd;

            // Multiplies RGB by alpha, so (1, 0.8, 0.8, 0.5) becomes (0.5, 0.4, 0.4, 0.5).
            lineColor.r *= lineColor.a;
            lineColor.g *= lineColor.a;
            lineColor.b *= lineColor.a;



            LineMaterial.color = lineColor;
            GL.PushMatrix();
            LineMaterial.SetPass( 0 );
            GL.LoadPixelMatrix();
            GL.Begin( GL.LINES );
            v1.y = Screen.height - v1.y - 50;
            v2.y = Screen.height - v2.y - 50;
            const float x = 20;
            v1.x += x;
            v2.x += x;
            GL.Vertex( v1 );
            GL.Vertex( v2 );
            GL.End();
            GL.PopMatrix();

            Vector2 labelPos = linePosition;
            labelPos.x += 5;
            labelPos.y -= 15;

            var textSize = GUI.skin.GetStyle( "ProfilerBadge" ).CalcSize( new GUIContent( a_level.Label ) );
            GUI.Label( new Rect( labelPos, textSize ), a_level.Label, "ProfilerBadge" );

            return true;
        }
    }
}
