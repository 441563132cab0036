// Stand-in for SSAO Pro, the ambient occlusion effect the game tunes on its cameras. Written from the
// game's calls. It draws nothing: its settings keep what is set.
using UnityEngine;

public class SSAOPro : MonoBehaviour
{
    public enum SampleCount { Medium }

    public SampleCount Samples;
    public int Downsampling;
    public float Bias;
}
