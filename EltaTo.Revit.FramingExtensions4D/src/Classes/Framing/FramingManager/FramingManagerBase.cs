/*
 * Holds the host, layer and frame that a framing operation works on, and computes derived geometry
 * the first time it is read. The constructor writes the direct frame host into the static
 * FramingSymbolUtils.CurrentFrameHost, so the most recently built manager decides that shared
 * value. The profile, datum plane, layer width and level are cached after their first read and can
 * be replaced through their setters. Frame must be assigned before FrameHostProfile or DatumPlane
 * is first read, because the profile lookup reads settings and offsets from it.
 */
#region

using Autodesk.Revit.DB;
using EltaTo.CompoundStructureExtensions.Classes;
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FrameIntersections;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.DeleteRidge;
using EltaTo.Revit.FramingExtensions4D.Classes.FramingClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Utilities;

#endregion

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingManager;

public class FramingManagerBase
{
    public FramingManagerBase(FramingHost frameHost, CompoundStructureLayerInfo layer)
    {
        FramingSymbolUtils.CurrentFrameHost = frameHost.DirectFrameHost;
        // A null layer falls back to the parent host's core layer. If there is no core layer,
        // FrameLayer stays null.
        if (layer == null)
        {
            var currentLayer = frameHost.ParentHost.GetCoreLayer();
            if (currentLayer != null)
            {
                layer = currentLayer;
            }
        }

        FrameLayer = layer;
        FrameHost = frameHost;
    }

    public FrameInfo TmpFrame { get; set; }

    private HostObjectProfileInLayer _wallsProfile;
    private FrameDatumPlane _datumPlane;

    public FrameDatumPlane DatumPlane
    {
        get
        {
            // The plane comes from the profile, so the first read also builds the profile when it
            // is not yet cached.
            if (_datumPlane == null)
            {
                _datumPlane = FrameHostProfile.ProfilePlane;
            }

            return _datumPlane;
        }
        set => _datumPlane = value;
    }

    public HostObjectProfileInLayer FrameHostProfile
    {
        get
        {
            if (_wallsProfile == null)
            {
				_wallsProfile = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(FrameHost, FrameLayer, Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile, Frame.GetOffsetInfo());
			}

            return _wallsProfile;
        }
        set => _wallsProfile = value;
    }

    private double _currentLayerWidth;
    public bool ProfileTopCenterPointIsLocked;

    public double CurrentLayerWidth
    {
        get
        {
            // Zero marks the width as not yet computed, so a layer whose width really is zero is
            // recomputed on every read.
            if (_currentLayerWidth.IsDoublesEqual(0))
            {
                _currentLayerWidth = FrameHostProfile.GetCurrentLayerWidth();
            }

            return _currentLayerWidth;
        }
    }

    public FramingHost FrameHost { get; set; }

    public TotalFrame Frame { get; set; }

    public CompoundStructureLayerInfo FrameLayer { get; set; }
    protected DeleteRidgeReconnectPlates _deletedRidgeManager;
    private Level _frameHostLevel;

    public Level FrameHostLevel
    {
        get
        {
            if (_frameHostLevel == null)
            {
                // A null result from GetLevel is not cached, so the lookup runs again on the next
                // read.
                FrameHostLevel = FrameHost.DirectFrameHost.GetLevel();
            }

            return _frameHostLevel;
        }
        set => _frameHostLevel = value;
    }
}
