/*
 * Runs after a frame is deserialized and only when common opening configurations are enabled. It
 * aligns the types of custom connection items linked to the frame's openings with the frame's stud
 * block. Each item whose join definition asks to replace its type with an external type gets its
 * type fields copied from the stud block item at the same index, falling back to the first stud
 * block item. Any exception ends the pass, and items already changed stay changed.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CommonOpeningConfiguration;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;

public static class OpeningConfigAsStudHelper
{
    public static void OnFrameDeserialized(TotalFrame frame)
    {
        OnFrameDeserializedFixAsStudInOpenings(frame);
    }

    private static void OnFrameDeserializedFixAsStudInOpenings(TotalFrame frame)
    {
        if (!CommonOpeningConfigurationManager.EnableCommonOpeningConfigurations)
        {
            return;
        }

        try
        {
            var linkedCustom = frame.FrameOpenings.SelectMany(CustomConnectionLinkToConfiguration.GetCustomConnectionsFromObject).ToList();
            var studBlock = ElementBlockUtils.GetStudBlock(frame);

            foreach (var custom in linkedCustom)
            {
                // The index is kept so that the stud block item at the same position can be
                // chosen.
                for (var jindex = 0; jindex < custom.Items.Count; jindex++)
                {
                    var item = custom.Items[jindex];
                    if (!item.JoinItemDefinition.ReplaceTypeWithExternalType)
                    {
                        continue;
                    }

                    ReplaceType(item, jindex, studBlock);
                }
            }

        }
        catch
        {
        }
    }

    private static void ReplaceType(CustomJoinItemWithType item, int index, CustomConnectionBase studBlock)
    {
        // Example: with a stud block of 2 items, the item at index 3 takes the type of item 0;
        // with no items, FirstOrDefault gives null and nothing is copied.
        CustomJoinItemWithType sourceItemType = studBlock.Definition.Items.FirstOrDefault();
        if (studBlock.Definition.Items.Count > index)
        {
            sourceItemType = studBlock.Definition.Items[index];
        }

        if (sourceItemType != null)
        {
            item.TypeDefinition.CopyTypeFields(sourceItemType.TypeDefinition);

            // The join item definition's type is optional and is only updated when it is present,
            // so both copies stay in step.
            if (item.JoinItemDefinition.TypeDefinition != null)
            {
                item.JoinItemDefinition.TypeDefinition.CopyTypeFields(sourceItemType.TypeDefinition);
            }
        }
    }
}
