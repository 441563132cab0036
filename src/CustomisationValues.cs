/*
 * Stores one integer per customisation type in an array that SetDefaults or SetToCurrentValues
 * creates. Every other method indexes that array directly, so one of those two must run first. A
 * default set keeps only gender and origin and puts -1 into every appearance slot. A
 * current-values set copies the player's live customisation. Callers can compare or copy
 * instances, and SetValue reports whether a slot actually changed.
 */
using UnityEngine;
using Fentera;

public class CustomisationValues
{
  private int[] m_values;

  public CustomisationValues()
  {

  }

  public void SetDefaults(int a_gender, int a_origin)
  {
    if (m_values == null)
    {
      // The array is allocated only once; later calls reuse it and overwrite just the slots they
      // set.
      m_values = new int[(int)CustomisationCard.CustomisationType.Count];
    }

    m_values[(int)CustomisationCard.CustomisationType.Gender] = a_gender;
    m_values[(int)CustomisationCard.CustomisationType.Origin] = a_origin;

    // Runs after gender and origin are written, so those two survive while the six appearance
    // slots become -1.
    MarkAsDirty();
  }

  public void SetToCurrentValues()
  {
    if (m_values == null)
    {
      m_values = new int[(int)CustomisationCard.CustomisationType.Count];
    }

    m_values[(int)CustomisationCard.CustomisationType.Gender] = (int)Player.Instance.Customisation.Gender;
    m_values[(int)CustomisationCard.CustomisationType.Origin] = (int)Player.Instance.Customisation.Ethnicity;
    m_values[(int)CustomisationCard.CustomisationType.Style] = Player.Instance.Customisation.Style;
    m_values[(int)CustomisationCard.CustomisationType.Colour] = Player.Instance.Customisation.Colour;
    m_values[(int)CustomisationCard.CustomisationType.HairColour] = Player.Instance.Customisation.HairColour;
    m_values[(int)CustomisationCard.CustomisationType.Sigil] = Player.Instance.Customisation.Sigil;
    m_values[(int)CustomisationCard.CustomisationType.Warpaint] = Player.Instance.Customisation.Warpaint;
    m_values[(int)CustomisationCard.CustomisationType.WarpaintColour] = Player.Instance.Customisation.WarpaintColour;
  }

  public void Apply(CustomisationValues a_newValues)
  {
    // Copies slot by slot rather than sharing the array, so both instances must already hold
    // arrays of at least this length.
    for (int i = 0; i < m_values.Length; i++)
    {
      m_values[i] = a_newValues.m_values[i];
    }
  }

  public bool SetValue(CustomisationCard.CustomisationType a_type, int a_value)
  {
    // if the value we want to set is the same as current value, return false (not dirty)
    int _prevValue = m_values[(int)a_type];
    m_values[(int)a_type] = a_value;
    // Example: setting a slot that holds 3 to 3 returns false, while setting it to 5 returns true.
    // The new value is written either way.
    return _prevValue != a_value;
  }

  public bool SetValue(CustomisationCard.CustomisationType a_type, CustomisationValues a_newValues)
  {
    int _valueToSet = a_newValues.GetValue(a_type);
    return SetValue(a_type, _valueToSet);
  }

  public int GetValue(CustomisationCard.CustomisationType a_type)
  {
    return m_values[(int)a_type];
  }

  public void MarkAsDirty()
  {
    m_values[(int)CustomisationCard.CustomisationType.Style] = -1;
    m_values[(int)CustomisationCard.CustomisationType.Colour] = -1;
    m_values[(int)CustomisationCard.CustomisationType.HairColour] = -1;
    m_values[(int)CustomisationCard.CustomisationType.Sigil] = -1;
    m_values[(int)CustomisationCard.CustomisationType.Warpaint] = -1;
    m_values[(int)CustomisationCard.CustomisationType.WarpaintColour] = -1;
  }

  public bool IsEqualTo(CustomisationValues a_newValues)
  {
    // Stops at the first differing slot, and a_newValues must have an array at least as long as
    // this one.
    for (int i = 0; i < m_values.Length; i++)
    {
      if (m_values[i] != a_newValues.m_values[i])
      {
        return false;
      }
    }
    return true;
  }
}
