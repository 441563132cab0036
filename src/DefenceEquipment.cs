/// <summary>
/// Equipment that offers defence to the character.
/// </summary>
public abstract class DefenceEquipment : Equipment
{
    #region Properties

    /// <summary>
    /// This hides the base Ref with a typed view. It is null when the ref is not a
    /// DefenceEquipmentRef.
    /// </summary>
    public new DefenceEquipmentRef Ref
    {
        get { return base.Ref as DefenceEquipmentRef; }
    }

    #endregion // Properties
}
