using System;
using System.Reflection;

/// <summary>
/// The worlds a match can be played in. Each constant's name is identical to its value; a match advertises its
/// world as the constant's index (ConvertToInt), -1 for an unknown world.
/// </summary>
public class WorldType
{
    public const string RACE = "RACE";
    public const string SURVIVAL = "SURVIVAL";
    public const string PUZZLE = "PUZZLE";
    public const string ANY = "ANY";

    public static int ConvertToInt(string world)
    {
        return ConstantIndex(typeof(WorldType), world);
    }

    // Index of the public string constant named value among the constants of type, in order of declaration
    public static int ConstantIndex(Type type, string value)
    {
        if (value == null)
        {
            return -1;
        }

        FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
        int index = 0;
        foreach (FieldInfo field in fields)
        {
            if (field.IsLiteral && field.FieldType == typeof(string))
            {
                if (field.Name == value)
                {
                    return index;
                }
                index++;
            }
        }

        return -1;
    }
}
