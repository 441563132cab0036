/*
 * Maps type names from the modding namespace and assembly onto the game's own assembly name.
 */
using System;
using System.Reflection;

public static class ModTypeConverter
{
    private static Assembly m_gameAssembly;

    public static Assembly GameAssembly
    {
        get
        {
            if (m_gameAssembly == null)
            {
                // Loaded on first use and cached from then on.
                m_gameAssembly = Assembly.Load("Assembly-CSharp");
            }
            return m_gameAssembly;
        }
    }

    public static bool Check(string a_typeName)
    {
        return a_typeName.StartsWith("Defiant.Modding.");
    }

    public static string ConvertFrom(string a_typeName)
    {
        return ConvertFrom(a_typeName, "Assembly-CSharp");
    }

    /// <summary>
    /// Both replacements hit every occurrence anywhere in the string, not just a prefix; an
    /// assembly-qualified modding name loses the namespace prefix and ends up naming
    /// Assembly-CSharp.
    /// </summary>
    private static string ConvertFrom(string a_typeName, string a_assemblyName)
    {
        a_typeName = a_typeName.Replace("HoF2_modding", a_assemblyName);
        a_typeName = a_typeName.Replace("Defiant.Modding.", string.Empty);
        return a_typeName;
    }
}
