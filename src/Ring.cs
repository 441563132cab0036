/// <summary>
/// A ring the player can equip.
/// </summary>
public class Ring : DefenceEquipment
{
    /// <summary>
    /// Pairs the ring's equipment card with the reference to its prefab.
    /// </summary>
    [System.Serializable]
    public class Data
    {
        public EquipmentCard Card = null;
        public RingRef Prefab = null;
    }
}
