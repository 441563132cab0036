/*
 * The root string library. Awake publishes it as the static Instance and OnDestroy clears it.
 * NestedLibraries yields the base's nested libraries and then each ChallengeStringLibrary held by
 * the AssetManager's ChallengeStringLibraries collection.
 */
using System.Collections.Generic;

public class GlobalStringLibrary : StringLibrary
{
    private static GlobalStringLibrary m_instance;
    public static GlobalStringLibrary Instance { get { return m_instance; } }

    public override void Awake()
    {
        m_instance = this;

        base.Awake();
    }

    protected override void OnDestroy()
    {
        m_instance = null;

        base.OnDestroy();
    }
    
    public override IEnumerable<StringLibrary> NestedLibraries
    {
        get
        {
            foreach (StringLibrary lib in base.NestedLibraries)
            {
                yield return lib;
            }

            AssetManager assetManager = AssetManager.Instance;
            // When no usable AssetManager exists, only the base's libraries are yielded; the check
            // runs again on every enumeration.
            if (assetManager)
            {
                foreach (ChallengeStringLibrary lib in assetManager.ChallengeStringLibraries.Assets)
                {
                    yield return lib;
                }
            }
        }
    } 
}
