using UnityEngine;
using WELDAVIK;

public class UICustomisationState_Out : UICustomisationState
{
}
