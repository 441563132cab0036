/*
 * An empty MonoBehaviour component with no fields or behaviour of its own.
 */
using UnityEngine;
using Image = UnityEngine.UI.Image;

public class ActionRef : MonoBehaviour 
{
}
