/*
 * Loads and stores truss member mark configurations as XML files in a per-application folder.
 * Callers get an instance only through GetRepository, which runs the base Init. If no
 * configuration was found, it then writes a built-in default to disk and reloads, so the default
 * is read back like any saved file. The folder comes from GetPathToConfigs, which both this
 * repository and TrussMemberMarkConfiguration.Persist use, so saving and loading share one
 * location.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EltaTo.Repository.Common;
using EltaTo.Repository.Repositories.Implementations;
using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Revit.FramingExtensions4D.TrussRT.TrussMemberMark;

public class TrussMemberMarkRepository : GenericRepository<TrussMemberMarkConfiguration>
{
    /// <summary>
    /// Private, so instances come only from GetRepository, which performs the required
    /// initialization.
    /// </summary>
    private TrussMemberMarkRepository() : base(false)
    {
    }

    /// <summary>
    /// When no configurations are loaded, the default is persisted under its ConfigurationName and
    /// the repository is re-read from disk. The default therefore shows up through the normal
    /// loading path.
    /// </summary>
    private void CheckIfAnyAvailable()
    {
        if (Configurations.Any() == false)
        {
            ConstructDefault().Persist("");
            ReLoad();
        }
    }

    /// <summary>
    /// Builds the predefined configuration. The roof group and the floor group each hold four
    /// entries: bottom chord, top chord, vertical web and diagonal web. Chords get member and type
    /// "Chord" with mark "CH", and webs get "Web" with mark "W", all on framing layer "Truss". The
    /// two groups differ only in Framing, "Roof" or "Floor". A new GUID is generated on each call,
    /// so defaults built separately get different identifiers.
    /// </summary>
    private TrussMemberMarkConfiguration ConstructDefault()
    {
        return new TrussMemberMarkConfiguration
        {
            ConfigurationName = "Default Configuration",
            GUID = Guid.NewGuid().ToString(),
            IsPedefinedConfig = true,
            RoofMemberMarks =
                new TrussMemberMarkGroup
                {
                    MemberMarkParameters = new List<TrussMarkParametersWithFramingLayer>
                    {
                        new TrussMarkParametersWithFramingLayer()
                        {
                            TrussMember = TrussMemberType.BottomChord,
                            FramingMember = "Chord",
                            FramingMemberDescription = "Bottom Chord",
                            FramingMemberType = "Chord",
                            FramingMemberMark = "CH",
                            FramingLayer = "Truss",
                            Framing = "Roof"
                        },
                        new TrussMarkParametersWithFramingLayer()
                        {
                            TrussMember = TrussMemberType.TopChord,
                            FramingMember = "Chord",
                            FramingMemberDescription = "Top Chord",
                            FramingMemberType = "Chord",
                            FramingMemberMark = "CH",
                            FramingLayer = "Truss",
                            Framing = "Roof"
                        },
                        new TrussMarkParametersWithFramingLayer()
                        {
                            TrussMember = TrussMemberType.VerticalWeb,
                            FramingMember = "Web",
                            FramingMemberDescription = "Vertical Web",
                            FramingMemberType = "Web",
                            FramingMemberMark = "W",
                            FramingLayer = "Truss",
                            Framing = "Roof"
                        },
                        new TrussMarkParametersWithFramingLayer()
                        {
                            TrussMember = TrussMemberType.DiagonalWeb,
                            FramingMember = "Web",
                            FramingMemberDescription = "Diagonal Web",
                            FramingMemberType = "Web",
                            FramingMemberMark = "W",
                            FramingLayer = "Truss",
                            Framing = "Roof"
                        }
                    }
                },
            FloorMemberMarks =
                new TrussMemberMarkGroup
                {
                    MemberMarkParameters = new List<TrussMarkParametersWithFramingLayer>
                    {
                        new TrussMarkParametersWithFramingLayer()
                        {
                            // Floor entries repeat the roof entries, with Framing set to "Floor".
                            TrussMember = TrussMemberType.BottomChord,
                            FramingMember = "Chord",
                            FramingMemberDescription = "Bottom Chord",
                            FramingMemberType = "Chord",
                            FramingMemberMark = "CH",
                            FramingLayer = "Truss",
                            Framing = "Floor"
                        },
                        new TrussMarkParametersWithFramingLayer()
                        {
                            TrussMember = TrussMemberType.TopChord,
                            FramingMember = "Chord",
                            FramingMemberDescription = "Top Chord",
                            FramingMemberType = "Chord",
                            FramingMemberMark = "CH",
                            FramingLayer = "Truss",
                            Framing = "Floor"
                        },
                        new TrussMarkParametersWithFramingLayer()
                        {
                            TrussMember = TrussMemberType.VerticalWeb,
                            FramingMember = "Web",
                            FramingMemberDescription = "Vertical Web",
                            FramingMemberType = "Web",
                            FramingMemberMark = "W",
                            FramingLayer = "Truss",
                            Framing = "Floor"
                        },
                        new TrussMarkParametersWithFramingLayer()
                        {
                            TrussMember = TrussMemberType.DiagonalWeb,
                            FramingMember = "Web",
                            FramingMemberDescription = "Diagonal Web",
                            FramingMemberType = "Web",
                            FramingMemberMark = "W",
                            FramingLayer = "Truss",
                            Framing = "Floor"
                        },
                    }
                },
        };
    }

    /// <summary>
    /// Init comes before CheckIfAnyAvailable because the latter reads Configurations. Getting a
    /// repository this way can therefore create a file on disk.
    /// </summary>
    public static TrussMemberMarkRepository GetRepository()
    {
        TrussMemberMarkRepository result = new TrussMemberMarkRepository();
        result.Init();
        result.CheckIfAnyAvailable();
        return result;
    }

    /// <summary>
    /// Hook for post-processing loaded files. Here every deserialized configuration is passed
    /// through unchanged.
    /// </summary>
    protected override IEnumerable<DeserializedObjectFromFile<TrussMemberMarkConfiguration>>
        OnAllConfigurationsWasReadFromRepository(IEnumerable<DeserializedObjectFromFile<TrussMemberMarkConfiguration>>
            configs)

    {
        return configs;
    }

    /// <summary>
    /// Points the base repository at the same folder that Persist writes into.
    /// </summary>
    public override string GetPath()
    {
        return GetPathToConfigs();
    }

    /// <summary>
    /// Builds the path as application data and tool folder plus "Truss Member Mark Configurations".
    /// When IsWoodFramingClt is true, a "Truss" level is inserted between them. It then tries to
    /// create the directory. If creation fails, the path is still returned, so the directory may
    /// not exist yet; Persist checks again before writing.
    /// </summary>
    public static string GetPathToConfigs()
    {
        var path =
            ApplicationData.GetApplicationDataAndToolFolder();
        if (ConfigAppDomain.IsWoodFramingClt())
        {
            path = Path.Combine(path, "Truss");
        }
        
        var subFolder = Path.Combine(path, "Truss Member Mark Configurations");
        try
        {
            if (Directory.Exists(subFolder) == false)
                Directory.CreateDirectory(subFolder);
        }
        catch { }
        return subFolder;
    }
}
