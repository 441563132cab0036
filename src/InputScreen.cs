using UnityEngine;

// The screen of the 2D UI that shows the controls; UI2D holds it for the menus that open it.
public class InputScreen : MonoBehaviour
{
}
