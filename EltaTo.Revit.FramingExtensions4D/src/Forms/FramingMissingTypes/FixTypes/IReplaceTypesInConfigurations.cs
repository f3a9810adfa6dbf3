using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingMissingTypes.FixTypes;

/// <summary>
/// Replaces a missing type by another in the saved configurations and saves those it changed.
/// </summary>
public interface IReplaceTypesInConfigurations
{
    void TypeIsChangingFromTo(string fromUid, string toUid);

    void TypeIsChangingFromTo(SerializedType from, ITypeUIDAndUpdate to);

    void PersistChanges();
}
