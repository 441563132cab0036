/*
 * Empty marker component; LevelPropAssetBundleLink links assets by this type.
 */
using UnityEngine;

public class LevelProp : MonoBehaviour 
{
}
