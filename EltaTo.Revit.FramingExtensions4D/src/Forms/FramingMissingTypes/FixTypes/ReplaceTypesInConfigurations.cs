/*
 * Collects every opening configuration that has missing types and propagates type replacements
 * into them. On construction, ReplaceTypesInConfigurations clones the opening configuration data
 * and reads six repositories: single-opening configs for non-bearing and bearing walls, and joined
 * window-to-window and door-to-window configs for both bearing types. Each config found is wrapped
 * in an OpeningConfigAndMissingTypes holding the types reported missing for it. Replacement calls
 * fan out to every wrapper, and each wrapper rewrites its matching entries and marks itself
 * changed. PersistChanges then saves only the wrappers that changed.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using System.Collections.Generic;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingMissingTypes.FixTypes;


/// <summary>
/// Wraps either one single-opening config or one joined config (the other is null) together with
/// its missing types, and tracks whether any were replaced so that Persist writes only changed
/// configs.
/// </summary>
public class OpeningConfigAndMissingTypes
{
    private readonly FrameInfoOpeningConfig _openingConfig;
    private readonly FrameConfigurationData _confData;
    private JoinedOpeningConfig _joinedConfig;
    private bool _someTypesFixed;
    private readonly List<SerializedTypeByDepth> _missingTypes = new List<SerializedTypeByDepth>();

    public OpeningConfigAndMissingTypes(FrameInfoOpeningConfig openingConfig, FrameConfigurationData confData, JoinedOpeningConfig joinedConfig, List<SerializedTypeByDepth> missingTypes)
    {
        _openingConfig = openingConfig;
        // The caller's list is kept as given, not copied, replacing the empty list from the field
        // initializer.
        _missingTypes = missingTypes;
        // The caller keeps mutating one shared data object between repositories, so the join type
        // is copied onto this clone explicitly; the clone then keeps the join type that was
        // current when this entry was made.
        _confData = confData.CloneXML();
        _confData.OpeningToOpeningJoinType = confData.OpeningToOpeningJoinType;
        _joinedConfig = joinedConfig;
    }

    /// <summary>
    /// Matches by UID only: every missing entry whose UID equals fromUid is pointed at toUid and
    /// refreshed, and any match flags the config for saving. With no match nothing changes and
    /// Persist does nothing.
    /// </summary>
    public void TypeIsChangingFromTo(string fromUid, string toUid)
    {
        _missingTypes.Where(x => x.TypeUID == fromUid)
            .ForEachExt(x =>
            {
                x.TypeUID = toUid;
                x.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic, false);
                _someTypesFixed = true;
            });
    }

    public void TypeIsChangingFromTo(SerializedType from, ITypeUIDAndUpdate to)
    {
        try
        {

            // With this setting on, entries are matched by the old UID; otherwise by family name
            // plus type name, so entries stored under a different UID but with the same names are
            // also replaced.
            if (GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID)
            {
                _missingTypes.Where(x => x.TypeUID == from.TypeUID)
                    .ForEachExt(x =>
                    {
                        // The new UID comes from the replacement's NewTypeUID, not its TypeUID.
                        x.TypeUID = to.NewTypeUID;
                        x.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic, false);
                        _someTypesFixed = true;
                    });
            }
            else
            {
                _missingTypes.Where(x => x.TypeFamilyName == from.TypeFamilyName && x.TypeName == from.TypeName)
                    .ForEachExt(x =>
                    {
                        x.TypeUID = to.NewTypeUID;
                        x.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic, false);
                        _someTypesFixed = true;
                    });
            }



        }
        catch
        {
            //ignore renaming mistakes
        }
    }

    public void Persist()
    {
        // Saves only after at least one replacement; the null-conditional calls save whichever of
        // the two configs this entry holds, using the cloned data and an empty string.
        if (_someTypesFixed)
        {
            _openingConfig?.Persist(_confData, "");
            _joinedConfig?.Persist(_confData, "");
        }
    }
}

public class ReplaceTypesInConfigurations : IReplaceTypesInConfigurations
{
    public FrameConfigurationData OpeningConfData;
    private readonly CustomConnectionBase _studBlock;

    public readonly List<SerializedTypeByDepth> _typesFromAllConfigs = new List<SerializedTypeByDepth>();
    public readonly List<OpeningConfigAndMissingTypes> AllConfigsWithMissingTypes = new List<OpeningConfigAndMissingTypes>();

    public ReplaceTypesInConfigurations(FrameConfigurationData openingConfData, CustomConnectionBase studBlock)
    {
        // Cloned so that the bearing and join type changes made in Init never touch the caller's
        // object.
        OpeningConfData = openingConfData.CloneXML();
        _studBlock = studBlock;
        Init();
    }

    private void Init()
    {
        // With no data, no repository is read; the lists stay empty and every later method does
        // nothing.
        if (OpeningConfData is not null)
        {
            // The bearing type is set on the shared data before each GetPath call, so each
            // repository is looked up with the value just set.
            OpeningConfData.BearingTypeOf = BearingType.NonBearing;
            var nonBearingRepository = FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>
                .GeRepository(FrameInfoOpeningConfig.GetPath(OpeningConfData), _studBlock);
            CollectMissingTypesFromRepository(nonBearingRepository);

            OpeningConfData.BearingTypeOf = BearingType.Bearing;
            var bearingRepository = FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>
                .GeRepository(FrameInfoOpeningConfig.GetPath(OpeningConfData), _studBlock);
            CollectMissingTypesFromRepository(bearingRepository);
            //joined openings configs
            //doubleWindow
            OpeningConfData.BearingTypeOf = BearingType.Bearing;
            // Both bearing type and join type are set before each joined lookup; after Init, the
            // data is left at non-bearing door-to-window.
            OpeningConfData.OpeningToOpeningJoinType = OpeningOpeningJoinType.WindowToWindow;
            var bearingWindowToWindowRepository = JoinedOpeningConfigRepository<JoinedOpeningConfig>
                .GetRepository(OpeningConfData, GLOBAL_STATE.GetCurrentStructuralMaterialType(), GLOBAL_SETTINGS.GlobalBeamsCache);
            CollectMissingTypesFromRepository(bearingWindowToWindowRepository);

            OpeningConfData.BearingTypeOf = BearingType.NonBearing;
            OpeningConfData.OpeningToOpeningJoinType = OpeningOpeningJoinType.WindowToWindow;
            var nonBearingWindowToWindowRepository = JoinedOpeningConfigRepository<JoinedOpeningConfig>
                .GetRepository(OpeningConfData, GLOBAL_STATE.GetCurrentStructuralMaterialType(), GLOBAL_SETTINGS.GlobalBeamsCache);
            CollectMissingTypesFromRepository(nonBearingWindowToWindowRepository);
            //door to window
            OpeningConfData.BearingTypeOf = BearingType.Bearing;
            OpeningConfData.OpeningToOpeningJoinType = OpeningOpeningJoinType.DoorToWindow;
            var bearingDoorToWindowRepository = JoinedOpeningConfigRepository<JoinedOpeningConfig>
                .GetRepository(OpeningConfData, GLOBAL_STATE.GetCurrentStructuralMaterialType(), GLOBAL_SETTINGS.GlobalBeamsCache);
            CollectMissingTypesFromRepository(bearingDoorToWindowRepository);

            OpeningConfData.BearingTypeOf = BearingType.NonBearing;
            OpeningConfData.OpeningToOpeningJoinType = OpeningOpeningJoinType.DoorToWindow;
            var nonBearingDoorToWindowRepository = JoinedOpeningConfigRepository<JoinedOpeningConfig>
                .GetRepository(OpeningConfData, GLOBAL_STATE.GetCurrentStructuralMaterialType(), GLOBAL_SETTINGS.GlobalBeamsCache);
            CollectMissingTypesFromRepository(nonBearingDoorToWindowRepository);
        }

    }

    private void CollectMissingTypesFromRepository(FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig> repo)
    {
        var mainConfigs = repo.GetConfigBaseInfo();
        foreach (var mainConfig in mainConfigs)
        {
            // Any result of the call is discarded, and each config is added however many types
            // were reported missing.
            mainConfig.IsAllOpeningTypesValid(GLOBAL_STATE.GetCurrentStructuralMaterialType(),
                GLOBAL_SETTINGS.GlobalBeamsCache, out var missingTypes);
            _typesFromAllConfigs.AddRange(missingTypes);
            // The shared data object is passed in, but the wrapper clones it immediately, fixing
            // the bearing and join type current at this step.
            AllConfigsWithMissingTypes.Add(new OpeningConfigAndMissingTypes(mainConfig, OpeningConfData, null, missingTypes));
        }
    }
    private void CollectMissingTypesFromRepository(JoinedOpeningConfigRepository<JoinedOpeningConfig> repo)
    {
        var mainConfigs = repo.GetConfigBaseInfo();
        foreach (var mainConfig in mainConfigs)
        {
            // Unlike single-opening configs, joined configs are also checked against the beams
            // cache's last-seen type filter.
            mainConfig.IsAllOpeningTypesValid(GLOBAL_STATE.GetCurrentStructuralMaterialType(),
                GLOBAL_SETTINGS.GlobalBeamsCache, GLOBAL_SETTINGS.GlobalBeamsCache.LastSeenTypesFilter, out var missingTypes);
            _typesFromAllConfigs.AddRange(missingTypes);
            // Joined configs take the third constructor slot, with the opening config left null.
            AllConfigsWithMissingTypes.Add(new OpeningConfigAndMissingTypes(null, OpeningConfData, mainConfig, missingTypes));
        }
    }

    public void ReplaceInAllConfigs()
    {
    }

    public void TypeIsChangingFromTo(string fromUid, string toUid)
    {
        try
        {
            if (OpeningConfData is not null)
            {
                // Every wrapper is offered the rename; wrappers with no matching entry leave
                // themselves unchanged.
                AllConfigsWithMissingTypes.ForEachExt(c => c.TypeIsChangingFromTo(fromUid, toUid));
            }
        }
        catch
        {
            //ignore renaming mistakes
        }

    }

    public void TypeIsChangingFromTo(SerializedType from, ITypeUIDAndUpdate to)
    {
        try
        {
            if (OpeningConfData is not null)
            {
                AllConfigsWithMissingTypes.ForEachExt(c => c.TypeIsChangingFromTo(from, to));
            }
        }
        catch
        {
            //ignore renaming mistakes
        }
    }

    public void PersistChanges()
    {
        if (OpeningConfData is not null)
        {
            // Each wrapper decides for itself whether it has anything to save.
            AllConfigsWithMissingTypes?.ForEachExt(c => c.Persist());
        }
    }
}
