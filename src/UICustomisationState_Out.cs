/*
 * A customisation state with no members; all of its behaviour comes from UICustomisationState.
 */
using UnityEngine;

public class UICustomisationState_Out : UICustomisationState
{
}
