/*
 * Holds the configuration for a top or bottom plate and converts older plate records into it. A
 * PlateSettings pairs a CustomConnectionBase block, whose definition lists the join items making
 * up the plate, with extra options in PlateAdditionalSettings. ObsoletePlateSettingsMigrator maps
 * an old BottomPlateFrameInfoSingle or TopPlateFrameInfoSingle onto that shape: MigrateBlock
 * builds the items and Migrate adds the extra options. The rotate-90 flag it writes depends on
 * what GLOBAL_STATE reports at call time.
 */
using Autodesk.Revit.DB;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;

public class PlateSettings
{
    public CustomConnectionBase Block { get; set; }
    
    public PlateAdditionalSettings Settings { get; set; } = new PlateAdditionalSettings();

    /// <summary>
    /// Returns null when the block, its definition, its item list or the first item's type
    /// definition is null, or when the item list is empty.
    /// </summary>
    public CommonTypeInfoBase GetFirstCommonTypeInfoBase()
    {
        return Block?.Definition?.Items?.FirstOrDefault()?.TypeDefinition?.ToCommonTypeInfoBase();
    }
}

public class PlateAdditionalSettings
{
    /// <summary>
    /// By default no plates run uncut through openings and rotation by slope stays on.
    /// </summary>
    public int CountOfUncutPlatesThroughOpening { get; set; } = 0;
    public bool DoNotRotateBySlope { get; set; } = false;
    public BridgingCutType CutType { get; set; }
}

public static class ObsoletePlateSettingsMigrator
{
    public static CustomConnectionBase MigrateBlock( BottomPlateFrameInfoSingle oldSettings )
    {
        // The nested initializer writes into the Definition that the constructor created. A
        // migrated bottom plate always becomes a single join item.
        var ctype = new CustomConnectionBase() { Definition = { ConfigurationName = "Bottom Plate" } };
        // The old CutType is passed as both CustomCutSettings arguments. The position is centred
        // and the ends get the default extension.
        var item = new CustomJoinItemWithType()
            {
                JoinItemDefinition = { Count = oldSettings.Bottom_Plate_N, Position = JoinItemPossition.Standart, Rotate90 = GetRotate90(oldSettings), Rotate180 = oldSettings.Rotate180, DepthByLayer = oldSettings.UseCoreData, ExtendEnds = ExtendEndsData.GetDefault(), RotatedPosition = JoinItemRotatedPositionType.Center, CutSettings = new CustomCutSettings( oldSettings.CutType, oldSettings.CutType ) },
                TypeDefinition = new SerializedTypeByDepth(oldSettings)
            };

        ctype.Definition.Items.Add( item );

        return ctype;
    }

    /// <summary>
    /// Builds one join item per row, each with Count set to Top_Plate_N. RowCount 3 gives External,
    /// then Internal joined to the previous item, then Center joined to the previous item. RowCount
    /// 1 or less gives one Center item.
    /// </summary>
    public static CustomConnectionBase MigrateBlock( TopPlateFrameInfoSingle oldSettings )
    {
        var ctype = new CustomConnectionBase();
        ctype.Definition.ConfigurationName = "Top Plate";
            
        var firstItem = MigrateTopItem( oldSettings );

        ctype.Definition.Items.Add( firstItem );

        if ( oldSettings.RowCount > 1 )
        {
            firstItem.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.External;

            var secondItem = MigrateTopItem( oldSettings );
            secondItem.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
            secondItem.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Internal;
            ctype.Definition.Items.Add( secondItem );

            for ( var i = 2; i < oldSettings.RowCount; i++ )
            {
                var nextItem = MigrateTopItem( oldSettings );
                nextItem.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
                ctype.Definition.Items.Add( nextItem );
            }
        }
        
        return ctype;
    }
    
    private static CustomJoinItemWithType MigrateTopItem(TopPlateFrameInfoSingle oldSettings)
    {
        return new CustomJoinItemWithType()
        {
            JoinItemDefinition = { Count = oldSettings.Top_Plate_N, Position = JoinItemPossition.Standart, Rotate90 = GetRotate90(oldSettings), Rotate180 = oldSettings.Rotate180, DepthByLayer = oldSettings.UseCoreData, ExtendEnds = ExtendEndsData.GetDefault(), RotatedPosition = JoinItemRotatedPositionType.Center, CutSettings = new CustomCutSettings( oldSettings.CutType, oldSettings.CutType ) },
            TypeDefinition = new SerializedTypeByDepth(oldSettings)
        };
    }
    
    /// <summary>
    /// In a wall context the stored Rotate90 is inverted, otherwise it is copied. The bottom-plate
    /// overload below follows the same rule.
    /// </summary>
    private static bool GetRotate90(TopPlateFrameInfoSingle oldSettings)
    {
        if ( GLOBAL_STATE.IsWall() ) return ! oldSettings.Rotate90;
        return oldSettings.Rotate90;
    }

    private static bool GetRotate90( BottomPlateFrameInfoSingle oldSettings )
    {
        if ( GLOBAL_STATE.IsWall() ) return ! oldSettings.Rotate90;
        return oldSettings.Rotate90;
    }

    /// <summary>
    /// CutType in the extra settings stays at its default.
    /// </summary>
    public static BottomPlateSettings Migrate( BottomPlateFrameInfoSingle oldSettings )
    {
        return new BottomPlateSettings()
        {
            Block = MigrateBlock( oldSettings ),
            Settings = new PlateAdditionalSettings()
            {
                CountOfUncutPlatesThroughOpening = oldSettings.CountOfUncutPlatesThroughOpening,
                DoNotRotateBySlope = oldSettings.DoNotRotateBySlope
            }
        };
    }
    
    /// <summary>
    /// Only DoNotRotateBySlope carries over; CountOfUncutPlatesThroughOpening stays 0.
    /// </summary>
    public static TopPlateSettings Migrate( TopPlateFrameInfoSingle oldSettings )
    {
        return new TopPlateSettings()
        {
            Block = MigrateBlock( oldSettings ),
            Settings = new PlateAdditionalSettings()
            {
                DoNotRotateBySlope = oldSettings.DoNotRotateBySlope
            }
        };
    }
}
