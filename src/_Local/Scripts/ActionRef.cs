using UnityEngine;
using UnityEngine.EventSystems;
using Text = TMPro.TextMeshProUGUI;
using Image = UnityEngine.UI.Image;
using Fentera.Rules;

public class ActionRef : MonoBehaviour 
{
}
