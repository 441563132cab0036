using UnityEngine;

// The layer of the 2D UI that the on-screen indicators (off-screen enemies, warnings) are put under.
public class UIIndicators : MonoBehaviour
{
}
