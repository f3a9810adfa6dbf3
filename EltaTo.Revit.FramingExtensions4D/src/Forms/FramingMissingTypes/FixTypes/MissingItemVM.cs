/*
 * A combo-box row for one missing type. Choosing an item writes the chosen UID into the missing
 * type and into every other type in the same group, updating each against the static document. It
 * then passes the type's former family name, type name and UID, together with the missing type, to
 * a callback. A value of "-1" leaves the selection and all types unchanged. If any step throws,
 * the selection and the UIDs already written are reset before the exception is rethrown.
 */
using System;
using System.Collections.Generic;
using EltaTo.CommonControls.UI.DisplayModel;
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingMissingTypes.FixTypes;


public class MissingItemVM : ComboBoxVm<string>
{
    public ITypeUIDAndUpdate MissingType;
    private IEnumerable<ITypeUIDAndUpdate> _otherOfSameType;
    public string Name { get; set; }

    private Action<string,string> _typeIsChangingFromTo;

    public override string CurrentItem
    {
        get => base.CurrentItem;
        set
        {
            // Any failure while updating restores the previous selection and type UIDs and is
            // then rethrown.
            var previousItem = base.CurrentItem;
            var previousUID = MissingType.NewTypeUID;
            var updatedOthers = new List<(ITypeUIDAndUpdate Other, string PreviousUID)>();
            try
            {
                
                // "-1" counts as no choice: neither the selection nor any type is touched, and no
                // callback runs.
                if (value != "-1")
                {
                    // Captured before TypeUID is overwritten, so the callback sees the family
                    // name, type name and UID as they were before this change.
                    var serializedType = new SerializedType(MissingType.MissingTypeFamilyName, MissingType.MissingTypeName, MissingType.TypeUID);
                    MissingType.TypeUID = value;
                    MissingType.Update(GLOBAL_SETTINGS.DocumentStatic);
                    base.CurrentItem = value;
                    _otherOfSameType.ForEachExt((other)=>
                    {
                        // Each other type's prior UID is recorded before it is overwritten, so the
                        // catch block resets only the types already reached when a failure occurs.
                        updatedOthers.Add((other, other.NewTypeUID));
                        other.TypeUID = value;
                        other.Update(GLOBAL_SETTINGS.DocumentStatic);
                    });
                    _onTypeFixes?.Invoke(serializedType,MissingType);
                }

            }
            catch
            {
                MissingType.TypeUID = previousUID;
                foreach (var (other, uid) in updatedOthers)
                    other.TypeUID = uid;
                base.CurrentItem = previousItem;
                throw;
            }

        }
    }

    readonly Action<SerializedType, ITypeUIDAndUpdate> _onTypeFixes;
    /// <summary>
    /// Assigns base.CurrentItem directly, bypassing the overriding setter, so building a row
    /// updates no type and fires no callback.
    /// </summary>
    public MissingItemVM(ITypeUIDAndUpdate missingType, string name, string currentMissingTypeUID, IEnumerable<ITypeUIDAndUpdate> otherOfSameType, Action<string, string> typeIsChangingFromTo, Action<SerializedType, ITypeUIDAndUpdate> onTypeFixes)
    {
        _onTypeFixes = onTypeFixes;
        _otherOfSameType = otherOfSameType;
        MissingType = missingType;
        Name = name;
        base.CurrentItem = currentMissingTypeUID;
        _typeIsChangingFromTo = typeIsChangingFromTo;
    }
}
