/*
 * Keeps a copy of a type's family name, type name, UID, width and depth, taken from a
 * CommonTypeInfoBase, a SerializedType or separate values. The IsEqaulTo overloads match this copy
 * against either source type by names and UID only; width and depth play no part, and null input
 * gives false.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

public class OriginalTypeInfoNotFoundInCurrentProject
{
    public string TypeName { get; set; }

    /// <summary>
    /// Has no setter, so it is set only by the constructors.
    /// </summary>
    public string TypeFamilyName { get; }

    public string TypeUID { get; set; }
    public double Width { get; set; }
    public double Depth { get; set; }

    public OriginalTypeInfoNotFoundInCurrentProject(CommonTypeInfoBase commonTypeInfo)
    {
        TypeName = commonTypeInfo.TypeName;
        TypeFamilyName = commonTypeInfo.TypeFamilyName;
        TypeUID = commonTypeInfo.TypeUID;
        Width = commonTypeInfo.Width;
        Depth = commonTypeInfo.Depth;
    }
    public OriginalTypeInfoNotFoundInCurrentProject(SerializedType commonTypeInfo)
    {
        TypeName = commonTypeInfo.TypeName;
        TypeFamilyName = commonTypeInfo.TypeFamilyName;
        TypeUID = commonTypeInfo.TypeUID;
        Width = commonTypeInfo.Width;
        Depth = commonTypeInfo.Depth;
    }
    /// <summary>
    /// The family name comes first here, ahead of the type name.
    /// </summary>
    public OriginalTypeInfoNotFoundInCurrentProject(string typeFamilyName, string typeName, string typeUid, double width, double depth)
    {
        TypeFamilyName = typeFamilyName;
        TypeName = typeName;
        TypeUID = typeUid;
        Width = width;
        Depth = depth;
    }


    /// <summary>
    /// String == compares ordinally and case-sensitively, and a null field equals a null field, so
    /// "Beam" does not match "beam".
    /// </summary>
    public bool IsEqaulTo(CommonTypeInfoBase commonTypeInfo)
    {
        if (commonTypeInfo == null)
            return false;

        return commonTypeInfo.TypeName == TypeName &&
            commonTypeInfo.TypeFamilyName == TypeFamilyName &&
            commonTypeInfo.TypeUID == TypeUID;
    }
    /// <summary>
    /// Same rule as the CommonTypeInfoBase overload.
    /// </summary>
    public bool IsEqaulTo(SerializedType commonTypeInfo)
    {
        if (commonTypeInfo is null)
            return false;

        return commonTypeInfo.TypeName == TypeName &&
            commonTypeInfo.TypeFamilyName == TypeFamilyName &&
            commonTypeInfo.TypeUID == TypeUID;
    }
}
