/// <summary>
/// Debug spawner. Each press of an on-screen button creates a Model under the spawn transform,
/// plays a named clip on the first Animation in its hierarchy, and places it on a grid.
/// m_modelCount both labels the button and picks the next grid cell.
/// </summary>
public class ClothTest : UnityEngine.MonoBehaviour
{
    [UnityEngine.SerializeField]
    private Model m_model;

    [UnityEngine.SerializeField]
    private UnityEngine.Transform m_spawnTransform;

    [UnityEngine.SerializeField]
    private int m_columnCount;

    [UnityEngine.SerializeField]
    private float m_spacing;

    private int m_modelCount;

    private UnityEngine.Transform SpawnTransform
    {
        get { return m_spawnTransform != null ? m_spawnTransform : transform; }
    }

    private void InstantiateController()
    {
        var go = Model.Create( m_model, SpawnTransform );
        go.GetComponentInChildren<UnityEngine.Animation>().Play( "1hws_run" );

        // The column is count modulo m_columnCount, scaled by m_spacing on x. The row is count
        // divided by m_columnCount on z, using integer division and no spacing. With 4 columns and
        // spacing 2, count 5 lands at (2, 0, 1). A zero column count throws on the division.
        var offset = new UnityEngine.Vector3( m_spacing * ( (float) m_modelCount % (float) m_columnCount ), 0f, m_modelCount / m_columnCount );
        go.transform.localPosition = offset;

        ++m_modelCount;
    }

    private void OnGUI()
    {
        if ( UnityEngine.GUI.Button( new UnityEngine.Rect( UnityEngine.Screen.width - 200f, 0f, 100f, 40f ), "Spawn (" + m_modelCount + ")" ) )
        {
            InstantiateController();
        }
    }
}
