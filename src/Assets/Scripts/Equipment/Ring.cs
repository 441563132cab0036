/// <summary>
/// A ring the player can equip.
/// </summary>
public class Ring : DefenceEquipment
{
    public new RingRef Ref
    {
        get { return base.Ref as RingRef; }
    }

    [System.Serializable]
    public class Data
    {
        public EquipmentCard Card = null;
        public RingRef Prefab = null;
    }
}
