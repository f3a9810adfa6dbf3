/*
 * Lets enum members carry an integer EnumPriority attribute that GetPriority reads through
 * reflection. Values that are unattributed or undefined get 999. GetSortedEnumValues and the
 * FrameEndType list use this priority to sort ascending.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

[AttributeUsage(AttributeTargets.All)]
public class EnumPriority : Attribute
{
    public int Priority;

    public EnumPriority(int priority) => this.Priority = priority;
}

public static class TJoinTypeUtils
{
    public static int GetPriority(this Enum value)
    {
        Type type = value.GetType();
        // A numeric value with no enum name returns null here and falls through to 999.
        string name = Enum.GetName(type, value);
        if (name != null)
        {
            System.Reflection.FieldInfo field = type.GetField(name);
            if ((object) field != (object) null)
            {
                if (System.Attribute.GetCustomAttribute(field, typeof (EnumPriority)) is EnumPriority customAttribute)
                    return customAttribute.Priority;
            }
        }
        return 999;
    }

    public static List<TJoinType> GetSortedEnumValues()
    {
        List<TJoinType> list = new List<TJoinType>();
        foreach (object obj in System.Enum.GetValues(typeof (TJoinType)))
            list.Add((TJoinType) obj);
        return list.OrderBy<TJoinType, int>(e => e.GetPriority()).ToList<TJoinType>();
    }

    public static bool IsCustomJoin(this TJoinType joinType) => joinType == TJoinType._CustomJoin;
}
