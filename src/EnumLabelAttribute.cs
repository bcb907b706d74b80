/*
 * Field attribute that stores the member names of a given enum type, ordered by their underlying
 * values.
 */
using UnityEngine;
using System;

[AttributeUsage(AttributeTargets.Field)]
public class EnumLabelAttribute : PropertyAttribute
{
    public string[] EnumNames { get; private set; }

    public EnumLabelAttribute(Type enumType)
    {
        EnumNames = Enum.GetNames(enumType);
    }
}
