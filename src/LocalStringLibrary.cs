/*
 * Scene-local string library whose nested libraries are the base class's, followed by the
 * TraitStringLibrary singleton when m_globalNested is set, which it is by default.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class for key-string localisation local to a scene.
/// </summary>
public class LocalStringLibrary : StringLibrary
{
    [SerializeField]
    private bool m_globalNested = true;

    public override IEnumerable<StringLibrary> NestedLibraries
    {
        get
        {
            foreach (StringLibrary lib in base.NestedLibraries)
            {
                yield return lib;
            }

            if (m_globalNested)
            {
                yield return TraitStringLibrary.Instance;
            }
        }
    }
}
