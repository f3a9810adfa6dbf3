using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    ///     CommonTypeInfoBase
    /// </summary>
    [XmlInclude(typeof (RotatableConnectionBase))]
    public class CommonTypeInfoBase
    {
        /// <summary>
        /// Excluded from XML serialization, so it is false again on every load until a caller sets
        /// it.
        /// </summary>
        [XmlIgnore]
        public bool IsTypeFoundInCurrentProject = false;

        /// <summary>
        /// Static, so one value governs every instance: when true, the rotation helpers regenerate
        /// the document around their turns so that later reads of FacingOrientation and section
        /// rotation see the updated element.
        /// </summary>
        public static bool RegenerateDocumentBeforeAfterRotate = false;

        /// <summary>
        /// Excluded from XML; the methods that need a document take it as an argument instead.
        /// </summary>
        [XmlIgnore]
        public Document Doc
        {
            get;
            set;
        }

        /// <summary>
        /// Backing value for IsVisible; starts true so a new or loaded instance is visible.
        /// </summary>
        private bool _isVisible = true;

        /// <summary>
        ///     Rotate180
        /// </summary>
        public bool Rotate180
        {
            // Serialized flag; supplies the default flip for the instance rotation overloads and
            // is the flip input RotateBeams hands to FlipStudService.
            get;
            set;
        }

        /// <summary>
        ///     ExtendEnds
        /// </summary>
        public bool ExtendEnds
        {
            // Applied to elements by SetExtendedEnds and used as the starting value of the
            // parameter built by CreateExtendEndsParameter.
            get;
            set;
        }

        /// <summary>
        ///     Width Dimension Type
        /// </summary>
        [XmlIgnore]
        public DimensionType WidthDimensionType
        {
            // Not serialized, so it has to be assigned again after loading from XML.
            get;
            set;
        }

        /// <summary>
        ///     Depth Dimension Type
        /// </summary>
        [XmlIgnore]
        public DimensionType DepthDimensionType
        {
            // Not serialized either; like WidthDimensionType it is null after loading.
            get;
            set;
        }

        /// <summary>
        ///     Update TypeInfo by Type UID
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public FamilySymbol UpdateTypeInfo(Document doc)
        {
            // Looks up TypeUID in doc. On success it refreshes the stored UID, family name and
            // type name from the live symbol and returns it. If no element is found, the element
            // is not a FamilySymbol, or anything throws, it returns null and leaves the stored
            // identity untouched.
            try
            {
                var fs = CollectorUtils.GetElement(doc, TypeUID) as FamilySymbol;
                if (fs != null)
                {
                    // Written back from the element itself, so the stored identity matches what
                    // the document holds now.
                    TypeUID = fs.UniqueId;
                    TypeFamilyName = fs.Family.Name;
                    TypeName = fs.Name;
                    // Snapshots are taken only for types flagged as originally missing from the
                    // project. The first successful lookup is kept as FirstAutoSet, and a later
                    // lookup that differs from it is recorded as FixedByUserSelection, so the
                    // first automatic result and a later differing choice are kept apart.
                    if (this.OriginallyNotFoundInProject != null)
                    {
                        if (FirstAutoSet == null)
                        {
                            FirstAutoSet = new OriginalTypeInfoNotFoundInCurrentProject(this);
                        }
                        else
                        {
                            if (!FirstAutoSet.IsEqaulTo(this))
                            {
                                FixedByUserSelection = new OriginalTypeInfoNotFoundInCurrentProject(this);
                            }
                        }
                    }
                    return fs;
                }
            }
            catch
            {
                //ignored
            }
            return null;
        }

        /// <summary>
        ///     IsVisible Hale Rule
        /// </summary>
        [XmlIgnore]
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                // While GLOBAL_SETTINGS.OPEN_ALL_TREE is on, only true is accepted: setting false
                // is ignored and the previous value kept, so nothing can be hidden.
                if (!GLOBAL_SETTINGS.OPEN_ALL_TREE) _isVisible = value;
                else if (value) _isVisible = value;
            }
        }

        /// <summary>
        /// First section size passed to GetOrCreateFamilyType, unless a GetFramingSymbol branch
        /// swaps it with Depth or replaces it by the layer width.
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        ///     Depth
        /// </summary>
        public double Depth
        {
            // Second section size. When core data is used, the layer width takes Depth's place,
            // except in the swapped branch where it takes Width's place.
            get;
            set;
        }

        /// <summary>
        ///     Use Core Data
        /// </summary>
        public bool UseCoreData { get; set; }

        /// <summary>
        /// Not serialized; when non-null, UpdateTypeInfo records the FirstAutoSet and
        /// FixedByUserSelection snapshots.
        /// </summary>
        [XmlIgnore]
        public OriginalTypeInfoNotFoundInCurrentProject OriginallyNotFoundInProject { get; set; } = null;

        /// <summary>
        /// Set by UpdateTypeInfo when a later lookup differs from FirstAutoSet; null until then.
        /// </summary>
        [XmlIgnore]
        public OriginalTypeInfoNotFoundInCurrentProject FixedByUserSelection { get; set; } = null;

        /// <summary>
        /// Snapshot of the first lookup made while OriginallyNotFoundInProject was set; later
        /// lookups are compared against it.
        /// </summary>
        [XmlIgnore]
        public OriginalTypeInfoNotFoundInCurrentProject FirstAutoSet { get; set; } = null;

        /// <summary>
        ///     TypeName
        /// </summary>
        public string TypeName { get; set; } = "";
        /// <summary>
        ///     Type Family Name
        /// </summary>
        public string TypeFamilyName { get; set; } = "";

        /// <summary>
        ///     Rotate 90
        /// </summary>
        public bool Rotate90
        {
            // Defaults to true. In GetFramingSymbol, when an exchange is requested, wall hosts
            // swap the section sizes when this is false and other hosts swap them when it is true.
            get;
            set;
        } = true;

        /// <summary>
        /// Excluded from XML, so a loaded instance carries this default until a caller changes it.
        /// </summary>
        [XmlIgnore]
        public string GroupName { get; set; } = "CommonTypeInfoBase";

        /// <summary>
        ///     TypeUID
        /// </summary>
        public string TypeUID
        {
            // Revit UniqueId of the chosen family type. It is the lookup key for UpdateTypeInfo
            // and both GetFramingSymbol overloads, and it is rewritten whenever one of them
            // resolves or creates a type.
            get;
            set;
        } = "";

        /// <summary>
        /// Stored as an integer and converted to StructuralMaterialType by GetStrMaterialType.
        /// </summary>
        public int MaterialClass { get; set; } = 3;//wood

        /// <summary>
        ///     CommonTypeInfoBase
        /// </summary>
        public CommonTypeInfoBase()
        {

        }

        /// <summary>
        /// Copy constructor; copies every instance field declared on CommonTypeInfoBase through
        /// CopyCommonTypeInfoBaseFields.
        /// </summary>
        public CommonTypeInfoBase(CommonTypeInfoBase from)
        {
            this.CopyCommonTypeInfoBaseFields(from);
        }

        /// <summary>
        ///     Get Framing Symbol
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public FamilySymbol GetFramingSymbol(Document doc, HostObjectProfileInLayer wallsProfile, 
            bool exchangeBwitHifRotate90 = false, bool checkForMin = false,  FamilySymbol externalFs = null)
        {
            // Starts from the symbol stored under TypeUID, or from externalFs when one is given,
            // and asks FramingSymbolUtils.GetOrCreateFamilyType for a type with the required
            // section sizes. When no type is produced, or anything throws, the result is null
            // rather than the starting symbol.
            try
            {
                var fs = (CollectorUtils.GetElement(doc, TypeUID) as FamilySymbol);
                
                if (externalFs != null)
                    fs = externalFs;
                
                // Core-data path: the host layer width replaces one section size. In every call on
                // this path, the boolean flag set to true sits at the position of the argument
                // that holds the layer width.
                if (UseCoreData && wallsProfile !=null)
                {
                    FamilySymbol newFS = null;
                    if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.Wall)
                    {
                        if (exchangeBwitHifRotate90)
                        {
                            // Example: Width 0.15, Depth 0.4, layer width 0.3 and Rotate90 false
                            // on a wall host with an exchange requested gives sizes (0.3, 0.4)
                            // with the first flag set; with Rotate90 true it gives (0.15, 0.3)
                            // with the second flag set.
                            if (Rotate90)
                                newFS = FramingSymbolUtils.GetOrCreateFamilyType(doc, fs,
                                    Width, wallsProfile.GetCurrentLayerWidth(), false, true, checkForMin);
                            else
                                newFS = FramingSymbolUtils.GetOrCreateFamilyType(doc, fs,
                                    wallsProfile.GetCurrentLayerWidth(), Depth, true, false, checkForMin);
                        }
                        else
                            newFS = FramingSymbolUtils.GetOrCreateFamilyType(doc, fs,
                                Width, wallsProfile.GetCurrentLayerWidth(), false, true, checkForMin);
                    }
                    else
                    {
                        if (exchangeBwitHifRotate90)
                        {
                            // Non-wall hosts invert the Rotate90 test, so here the unswapped sizes
                            // go with Rotate90 false.
                            if (!Rotate90)
                                newFS = FramingSymbolUtils.GetOrCreateFamilyType(doc, fs,
                                    Width, wallsProfile.GetCurrentLayerWidth(), false, true, checkForMin);
                            else
                                newFS = FramingSymbolUtils.GetOrCreateFamilyType(doc, fs,
                                    wallsProfile.GetCurrentLayerWidth(), Depth, true, false, checkForMin);
                        }
                        else
                            newFS = FramingSymbolUtils.GetOrCreateFamilyType(doc, fs,
                                Width, wallsProfile.GetCurrentLayerWidth(), false, true, checkForMin);
                    }

                    if (newFS != null)
                    {
                        // Stored so that the next call finds this sized type directly under
                        // TypeUID.
                        this.TypeUID = newFS.UniqueId;
                        this.TypeFamilyName = newFS.Family.Name;
                        this.TypeName = newFS.Name;
                        return newFS;
                    }
                }
                else
                {
                    // Plain path: only Width and Depth are used, swapped to (Depth, Width) under
                    // the same Rotate90 and host rule, and neither size is flagged as coming from
                    // the layer.
                    FamilySymbol newFS = null;
                    if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.Wall)
                    {
                        if (exchangeBwitHifRotate90)
                        {
                            if (Rotate90)
                                newFS = FramingSymbolUtils.GetOrCreateFamilyType(doc, fs,
                                    Width, Depth, false, false, checkForMin);
                            else
                                newFS = FramingSymbolUtils.GetOrCreateFamilyType(doc, fs,
                                    Depth, Width, false, false, checkForMin);
                        }
                        else
                            newFS = FramingSymbolUtils.GetOrCreateFamilyType(doc, fs,
                                Width, Depth, false, false, checkForMin);
                    }
                    else
                    {
                        if (exchangeBwitHifRotate90)
                        {
                            if(!Rotate90)
                                newFS = FramingSymbolUtils.GetOrCreateFamilyType(doc, fs,
                                    Width, Depth, false, false, checkForMin);
                            else
                                newFS = FramingSymbolUtils.GetOrCreateFamilyType(doc, fs,
                                    Depth, Width, false, false, checkForMin);
                        }
                        else
                            newFS = FramingSymbolUtils.GetOrCreateFamilyType(doc, fs,
                                Width, Depth, false, false, checkForMin);
                    }

                    if (newFS != null)
                    {
                        this.TypeUID = newFS.UniqueId;
                        this.TypeFamilyName = newFS.Family.Name;
                        this.TypeName = newFS.Name;
                        return newFS;
                    }
                }
            }
            catch
            {
                //ignored
            }
            return null;
        }

        /// <summary>
        ///     Get Framing SymbolUsing current wall width to set frame depth
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="currentLayerWidth"></param>
        /// <param name="exchangeBwitHifRotate90"></param>
        /// <param name="checkForMin"></param>
        /// <param name="externalFs"></param>
        /// <returns></returns>
        public FamilySymbol GetFramingSymbol(Document doc, double currentLayerWidth,
            bool exchangeBwitHifRotate90 = false, bool checkForMin = false, FamilySymbol externalFs = null)
        {
            try
            {
                var fs = (CollectorUtils.GetElement(doc, TypeUID) as FamilySymbol);

                if (externalFs != null)
                    fs = externalFs;

                // Works like the profile overload, but the layer width is passed as a number. A
                // value equal to zero under IsDoublesEqual counts as no layer and sends the call
                // down the plain Width/Depth path.
                if (UseCoreData && !currentLayerWidth.IsDoublesEqual(0))
                {
                    FamilySymbol newFS = null;
                    if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.Wall)
                    {
                        if (exchangeBwitHifRotate90)
                        {
                            if (Rotate90)
                                newFS = FramingSymbolUtils.GetOrCreateFamilyType(doc, fs,
                                    Width, currentLayerWidth, false, true, checkForMin);
                            else
                                newFS = FramingSymbolUtils.GetOrCreateFamilyType(doc, fs,
                                    currentLayerWidth, Depth, true, false, checkForMin);
                        }
                        else
                            newFS = FramingSymbolUtils.GetOrCreateFamilyType(doc, fs,
                                Width, currentLayerWidth, false, true, checkForMin);
                    }
                    else
                    {
                        if (exchangeBwitHifRotate90)
                        {
                            if (!Rotate90)
                                newFS = FramingSymbolUtils.GetOrCreateFamilyType(doc, fs,
                                    Width, currentLayerWidth, false, true, checkForMin);
                            else
                                newFS = FramingSymbolUtils.GetOrCreateFamilyType(doc, fs,
                                    currentLayerWidth, Depth, true, false, checkForMin);
                        }
                        else
                            newFS = FramingSymbolUtils.GetOrCreateFamilyType(doc, fs,
                                Width, currentLayerWidth, false, true, checkForMin);
                    }

                    // As in the other overload, a type that is found or created becomes the stored
                    // identity; otherwise null is returned.
                    if (newFS != null)
                    {
                        this.TypeUID = newFS.UniqueId;
                        this.TypeFamilyName = newFS.Family.Name;
                        this.TypeName = newFS.Name;
                        return newFS;
                    }
                }
                else
                {
                    FamilySymbol newFS = null;
                    if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.Wall)
                    {
                        if (exchangeBwitHifRotate90)
                        {
                            if (Rotate90)
                                newFS = FramingSymbolUtils.GetOrCreateFamilyType(doc, fs,
                                    Width, Depth, false, false, checkForMin);
                            else
                                newFS = FramingSymbolUtils.GetOrCreateFamilyType(doc, fs,
                                    Depth, Width, false, false, checkForMin);
                        }
                        else
                            newFS = FramingSymbolUtils.GetOrCreateFamilyType(doc, fs,
                                Width, Depth, false, false, checkForMin);
                    }
                    else
                    {
                        if (exchangeBwitHifRotate90)
                        {
                            if (!Rotate90)
                                newFS = FramingSymbolUtils.GetOrCreateFamilyType(doc, fs,
                                    Width, Depth, false, false, checkForMin);
                            else
                                newFS = FramingSymbolUtils.GetOrCreateFamilyType(doc, fs,
                                    Depth, Width, false, false, checkForMin);
                        }
                        else
                            newFS = FramingSymbolUtils.GetOrCreateFamilyType(doc, fs,
                                Width, Depth, false, false, checkForMin);
                    }

                    if (newFS != null)
                    {
                        this.TypeUID = newFS.UniqueId;
                        this.TypeFamilyName = newFS.Family.Name;
                        this.TypeName = newFS.Name;
                        return newFS;
                    }
                }
            }
            catch
            {
                //ignored
            }
            return null;
        }

        /// <summary>
        /// Ordinary members get both start and end extension set from ExtendEnds through
        /// BeamEndExtendService; top and bottom plates take the value in their "Butt End Join"
        /// parameter instead.
        /// </summary>
        public void SetExtendedEnds(Element element, bool isTopBottomPlate = false)
        {
            if (!isTopBottomPlate)
            {
                BeamEndExtendService.SetStartExtended(element, this.ExtendEnds);
                BeamEndExtendService.SetEndExtended(element, this.ExtendEnds);
            }
            else
            {
                FramingParameterUtils.SetParameterValue(element, "Butt End Join", this.ExtendEnds);
            }
        }

        /// <summary>
        /// Chooses either LeftToRight or its negation as the facing target and hands it to
        /// RotateBeam.
        /// </summary>
        public static void RotateStudLikeElementToFaceOutsideOfFrame(FamilyInstance beam, bool top,
            XYZ vectorOfElementLocationLine, GeometryAnalyzer.ValueObjects.FrameVectorBase fv,
            TotalFrame.CreateBeamSettings settings)
        {
            // The RotateFacingLeftToRight change below goes to the object returned here, not to
            // the settings argument.
            var frameSetts = ObjectCopier.CloneXML(settings);
            var isEqalOnPlane = vectorOfElementLocationLine.IsVectorPointingToSide(fv.BottomToTop);
            var isNoneHorizontal = top ? false : isEqalOnPlane;
            if (GLOBAL_STATE.IsWoodTool())
            {
                isNoneHorizontal = top ? false : !isEqalOnPlane;
                if (GLOBAL_STATE.IsWoodWall())
                {
                    frameSetts.RotateFacingLeftToRight = true;
                }
            }

            // The target is negated for a top member whose location vector does not point to the
            // BottomToTop side, and for a non-top member whose vector does point there (outside
            // wood tools) or does not (in wood tools). In wood tools, both top and non-top members
            // therefore get the negated target exactly when the vector is off that side.
            if ((top && !isEqalOnPlane)
                || isNoneHorizontal)
            {
                RotateBeam(beam, fv.LeftToRight.Negate(), frameSetts);
            }
            else
            {
                RotateBeam(beam, fv.LeftToRight, frameSetts);
            }
        }

        /// <summary>
        /// Uses the Rotate180 property as the flip flag.
        /// </summary>
        public void RotateBeamByParameterBrace(FamilyInstance beam, bool braceDrawVectorIsEuqalToStartDirection,
            GeometryAnalyzer.ValueObjects.FrameVectorBase frameVectors, TotalFrame.CreateBeamSettings settings)
        {
            RotateBeamByParameterBrace(beam, braceDrawVectorIsEuqalToStartDirection, frameVectors, this.Rotate180,
                settings);
        }

        /// <summary>
        /// Wall hosts pick one of the fixed BeamCreator rotations; other hosts build a target
        /// normal and apply it as a cross-section angle. Any exception is swallowed.
        /// </summary>
        public void RotateBeamByParameterBrace(FamilyInstance beam, bool braceDrawVectorIsEuqalToStartDirection,
            GeometryAnalyzer.ValueObjects.FrameVectorBase frameVectors, bool rotate180,
            TotalFrame.CreateBeamSettings settings)
        {
            XYZ vectorOfElementLocationLine = null;
            var isPlus90 = true;
            try
            {
                if (beam != null)
                {
                    if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.Wall)
                    {
                        // With Rotate90 set, +90° is used when rotate180 and
                        // braceDrawVectorIsEuqalToStartDirection agree and -90° when they differ.
                        // For example, rotate180 false with the brace drawn along the start
                        // direction gives -90°.
                        if (Rotate90)
                        {
                            if (rotate180)
                            {
                                if (braceDrawVectorIsEuqalToStartDirection)
                                {
                                    BeamCreator.Set90DegreeRotationForBeam(beam, settings, vectorOfElementLocationLine);
                                }
                                else
                                {
                                    BeamCreator.SetMinus90DegreeRotationForBeam(beam, settings);
                                }
                            }
                            else
                            {
                                if (braceDrawVectorIsEuqalToStartDirection)
                                {
                                    BeamCreator.SetMinus90DegreeRotationForBeam(beam, settings);
                                }
                                else
                                {
                                    BeamCreator.Set90DegreeRotationForBeam(beam, settings, vectorOfElementLocationLine);
                                }
                            }
                        }
                        else
                        {
                            // Without Rotate90, the beam is reset to 0° and then turned to 180°
                            // when rotate180 is set.
                            BeamCreator.Set0DegreeRotationForBeam(beam, settings);
                            if (isPlus90)
                                if (rotate180)
                                {
                                    BeamCreator.Set180DegreeRotationForBeam(beam, settings);
                                }
                        }
                    }
                    else
                    {
                        // Starting from the frame normal: rotate180 reverses it; rotate90 replaces
                        // it by its cross product with the beam's own location vector, which gives
                        // a vector perpendicular to both; and a brace drawn against the start
                        // direction reverses it once more.
                        var normal = frameVectors.Normal;
                        var rotate90 = this.Rotate90;
                        // When BraceUtils reports this mode, the Rotate90 meaning is inverted for
                        // these non-wall hosts.
                        if (BraceUtils.RotateBracesInFloorRoofSimmilarLogicAsWall())
                        {
                            rotate90 = !rotate90;
                        }

                        if (rotate180)
                            normal = normal.Negate();
                        if (rotate90)
                        {
                            vectorOfElementLocationLine = beam.GetVectorOfElementLocationCurve();
                            normal = vectorOfElementLocationLine.CrossProduct(normal);
                        }

                        if (!braceDrawVectorIsEuqalToStartDirection)
                        {
                            normal = normal.Negate();
                        }

                        RotateBeamByCustomSectionRotationAngle(beam, normal, settings);
                    }
                }
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Maps the flags to one of the fixed BeamCreator rotations. Non-wall hosts get 180° or 0°
        /// from rotate180 alone. Wall hosts get -90° or +90°, and normalIsPlus90 swaps which of the
        /// two goes with rotate180. Example: a wall beam with rotate180 true gets -90°, or +90°
        /// when normalIsPlus90 is true.
        /// </summary>
        public static void RotateBeamByParameter(TotalFrame.CreateBeamSettings settings,
            FamilyInstance beam, bool rotate180,
            bool normalIsPlus90 = false)
        {
            try
            {
                if (beam != null)
                {
                    if (!normalIsPlus90)
                    {
                        if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.Wall)
                        {
                            if (rotate180)
                            {
                                BeamCreator.Set180DegreeRotationForBeam(beam, settings);
                            }
                            else
                            {
                                BeamCreator.Set0DegreeRotationForBeam(beam, settings);
                            }
                        }
                        else
                        {
                            if (rotate180)
                            {
                                BeamCreator.SetMinus90DegreeRotationForBeam(beam, settings);
                            }
                            else
                            {
                                BeamCreator.Set90DegreeRotationForBeam(beam, settings);
                            }
                        }
                    }
                    else
                    {
                        if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.Wall)
                        {
                            if (rotate180)
                            {
                                BeamCreator.Set180DegreeRotationForBeam(beam, settings);
                            }
                            else
                            {
                                BeamCreator.Set0DegreeRotationForBeam(beam, settings);
                            }
                        }
                        else
                        {
                            if (rotate180)
                            {
                                BeamCreator.Set90DegreeRotationForBeam(beam, settings);
                            }
                            else
                            {
                                BeamCreator.SetMinus90DegreeRotationForBeam(beam, settings);
                            }
                        }
                    }
                }
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Decides by GLOBAL_STATE.IsWall() rather than FRAME_HOST_TYPE. Walls get 180° or 0° and
        /// other hosts get -90° or +90°, each picked by rotate180, which is the reverse of
        /// RotateBeamByParameter's pairing.
        /// </summary>
        public static void RotateBeamByParameterToRotate90Possition(TotalFrame.CreateBeamSettings settings,
            FamilyInstance beam, bool rotate180,
            bool isCustomHeadrSill)
        {
            try
            {
                if (beam != null)
                {
                    if (GLOBAL_STATE.IsWall())
                    {
                        if (rotate180)
                        {
                            BeamCreator.Set180DegreeRotationForBeam(beam, settings);
                        }
                        else
                        {
                            BeamCreator.Set0DegreeRotationForBeam(beam, settings);
                        }
                    }
                    else
                    {
                        if (rotate180)
                        {
                            BeamCreator.SetMinus90DegreeRotationForBeam(beam, settings);
                        }
                        else
                        {
                            BeamCreator.Set90DegreeRotationForBeam(beam, settings);
                        }
                    }
                }
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        ///     Rotate Beams
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="createdElements"></param>
        /// <param name="direction"></param>
        /// <param name="fb"></param>
        public void RotateBeams(TotalFrame.CreateBeamSettings settings, List<FamilyInstance> createdElements,
            XYZ direction, FramingBeam fb = null)
        {
            // Each beam's flip is FlipStudService's answer for fb and Rotate180, and the beam is
            // then aimed at direction, reversed when flipped. The try wraps the whole loop, so an
            // exception on one beam leaves the remaining beams unrotated.
            try
            {
                foreach (var beam in createdElements)
                {
                    bool rotateOppositeDirection = FlipStudService.CalculateFlipIfHasSettings(fb, Rotate180);
                    RotateBeamRevit(settings, beam, direction, rotateOppositeDirection);
                }
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        ///     Rotate Beam Revit
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="fi"></param>
        /// <param name="direction"></param>
        public void RotateBeamRevit(TotalFrame.CreateBeamSettings settings, FamilyInstance fi, XYZ direction)
        {
            // Uses the Rotate180 property as the flip flag and passes no FramingBeam.
            RotateBeamRevit(settings, fi, direction, Rotate180);
        }

        public static void RotateBeamRevit(TotalFrame.CreateBeamSettings settings, FamilyInstance fi, XYZ direction,
            bool rotate180, FramingBeam fb = null)
        {
            var dir = direction;
            rotate180 = FlipStudService.CalculateFlipIfHasSettings(fb, rotate180);
            // A 180° flip is expressed by reversing the target, so RotateBeam then aligns the
            // facing with the reversed vector.
            if (rotate180)
            {
                dir = dir.Negate();
            }

            RotateBeam(fi, dir, settings);
        }

        public static void RotateBeam(FamilyInstance fi, XYZ direction,
            TotalFrame.CreateBeamSettings settings)
        {
            // All rotation through this method is skipped unless GLOBAL_SETTINGS.DBG_ROTATE_BEAMS
            // is on.
            if (GLOBAL_SETTINGS.DBG_ROTATE_BEAMS)
            {
                if (fi != null)
                {
                    // Joins are disallowed for the turn and allowed again at the end of this call.
                    BeamCreator.DisallowJoinsRotate(fi);
                    if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.Wall)
                    {
                        if (RegenerateDocumentBeforeAfterRotate)
                        {
                            DocumentRefreshUtils.RegenerateDocument(fi.Document);
                        }

                        // Measures the angle from the facing to the target about the Z axis, which
                        // AngleOnPlaneTo returns in the range [0, 2π). When
                        // RotateFacingLeftToRight is off, the reversed facing is measured instead,
                        // so the back of the element ends up toward the target.
                        var angle = fi.FacingOrientation.AngleOnPlaneTo(direction, XYZ.BasisZ);
                        if(!settings.RotateFacingLeftToRight)
                        {
                            angle = fi.FacingOrientation.Negate().AngleOnPlaneTo(direction, XYZ.BasisZ);
                        }

                        // An angle under 0.001, or one equal to a full turn, means the element is
                        // already aligned. Otherwise it is first turned about its own location
                        // line, the angle is measured again, and any remainder is applied about a
                        // vertical axis through its start point. For example, a facing of (1,0,0)
                        // and a target of (0,1,0) start at π/2.
                        if (angle > 0.001 && !angle.IsDoublesEqual(2.0 * Math.PI))
                        {
                            RotateByAngle(fi, angle);
                            angle = fi.FacingOrientation.AngleOnPlaneTo(direction, XYZ.BasisZ);

                            if (!settings.RotateFacingLeftToRight)
                            {
                                angle = fi.FacingOrientation.Negate().AngleOnPlaneTo(direction, XYZ.BasisZ);
                            }

                            if (angle > 0.001 && !angle.IsDoublesEqual(2.0 * Math.PI))
                            {
                                RotateByAngleZAxis(fi, angle);
                            }
                        }

                        // Steel elements are refreshed after the turn.
                        if (GLOBAL_STATE.IsSteelTool())
                            UtilsWallPlus.RefreshSteelElementRotate(fi);
                    }
                    else
                    {
                        // Non-wall hosts are turned by section angle instead of geometry.
                        RotateBeamByCustomSectionRotationAngle(fi, direction, settings);
                    }

                    BeamCreator.AllowJoinsRotate(fi);
                }
            }
        }

        /// <summary>
        /// The axis is an unbounded vertical line through the location curve's start point (end
        /// index 0), so the element turns in plan about that point.
        /// </summary>
        private static void RotateByAngleZAxis(FamilyInstance fi, double angle)
        {
            var line = LineUtils.NewLineUnbound(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(fi), 0),
                XYZ.BasisZ);
            ElementTransformUtils.RotateElement(fi.Document, fi.Id, line, angle);
            if (RegenerateDocumentBeforeAfterRotate)
            {
                DocumentRefreshUtils.RegenerateDocument(fi.Document);
            }
        }

        /// <summary>
        ///     Rotate Beam 180 From Current Position
        /// </summary>
        /// <param name="fi"></param>
        public static void RotateBeam180FromCurrentPosition(FamilyInstance fi)
        {
            // Half turn about the location line. If the facing is unchanged afterwards, the half
            // turn is repeated about a vertical axis through the start point. Steel elements are
            // refreshed after each turn.
            var oldFacingOrientation = fi.FacingOrientation;
            RotateByAngle(fi, Math.PI);

            if (GLOBAL_STATE.IsSteelTool())
                UtilsWallPlus.RefreshSteelElementRotate(fi);

            if (VectorUtils.IsVectorsEqual(oldFacingOrientation, fi.FacingOrientation))
            {
                RotateByAngleZAxis(fi, Math.PI);

                if (GLOBAL_STATE.IsSteelTool())
                    UtilsWallPlus.RefreshSteelElementRotate(fi);
            }
        }

        /// <summary>
        ///     RotateByAngle
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="angle"></param>
        private static void RotateByAngle(FamilyInstance fi, double angle)
        {
            // Turns the element about its location curve taken as a Line. Exceptions are
            // swallowed, so callers only see the outcome through the element's facing.
            try
            {
                var line = LocationUtils.GetLocationCurveCurve(fi) as Line;
                ElementTransformUtils.RotateElement(fi.Document, fi.Id, line, angle);
                if (RegenerateDocumentBeforeAfterRotate)
                {
                    DocumentRefreshUtils.RegenerateDocument(fi.Document);
                }
            }
            catch
            {
                //ignored
            }
        }

        public static void RotateBeamByCustomSectionRotationAngle(FamilyInstance fi, XYZ direction,
            TotalFrame.CreateBeamSettings settings)
        {
            try
            {
                // Regenerating first makes FacingOrientation and the stored section rotation
                // reflect earlier changes before they are measured.
                if (RegenerateDocumentBeforeAfterRotate)
                {
                    DocumentRefreshUtils.RegenerateDocument(fi.Document);
                }

                // The required turn is measured about the element's own location vector. With
                // RotateFacingLeftToRight off, the reversed facing is measured and the current
                // section rotation is subtracted; with it on, the current rotation is added.
                double angle;
                var draw = LocationUtils.GetVectorOfElementLocationLine(fi);
                angle = fi.FacingOrientation.AngleOnPlaneTo(direction, draw);
                var currentAngle = BeamCreator.GetSectionRotation(fi);

                if (!settings.RotateFacingLeftToRight)
                {
                    angle = fi.FacingOrientation.Negate().AngleOnPlaneTo(direction, draw);
                    angle -= currentAngle;
                }
                else
                    angle += currentAngle;


                // The measured sense is reversed before storing: a positive angle becomes 2π minus
                // it, and a negative one becomes its absolute remainder. For example, a measured
                // π/2 with current 0 and RotateFacingLeftToRight on becomes 3π/2, a result of -0.5
                // becomes 0.5, and exactly zero stays zero.
                if (!angle.IsDoublesEqual(0))
                {
                    if (angle > 0)
                    {
                        angle = 2.0 * Math.PI - angle;
                    }
                    else if (angle < 0)
                    {
                        angle = angle % (2.0 * Math.PI);
                        angle = Math.Abs(angle);
                    }
                }

                // Reduced modulo 2π so that a full turn is stored as 0.
                angle = angle % (2.0 * Math.PI);
                BeamCreator.SetSectionRotationParameter(fi, angle, settings);
                // The angle is written both through BeamCreator and directly to the "Cross_Section
                // Rotation" parameter.
                FramingParameterUtils.SetParameterValue(fi, "Cross_Section Rotation", angle);
                if (RegenerateDocumentBeforeAfterRotate)
                {
                    DocumentRefreshUtils.RegenerateDocument(fi.Document);
                }
            }
            catch
            {
                //ignored
            }
        }


        /// <summary>
        /// Same measurement as RotateBeamByCustomSectionRotationAngle, but it always subtracts the
        /// current section rotation, never reverses the facing, and writes only through
        /// BeamCreator. Example: a measured 1.0 with current 0.4 gives 0.6, stored as 2π − 0.6 ≈
        /// 5.683.
        /// </summary>
        public static void RotateBeamByCustomSectionRotationAngleHorizontalElement(FamilyInstance fi, XYZ direction,
            TotalFrame.CreateBeamSettings settings)
        {
            try
            {
                if (RegenerateDocumentBeforeAfterRotate)
                {
                    DocumentRefreshUtils.RegenerateDocument(fi.Document);
                }

                double angle;
                var draw = LocationUtils.GetVectorOfElementLocationLine(fi);
                angle = fi.FacingOrientation.AngleOnPlaneTo(direction, draw);
                var currentAngle = BeamCreator.GetSectionRotation(fi);

                angle -= currentAngle;

                if (angle > 0)
                {
                    angle = 2.0 * Math.PI - angle;
                }
                else if (angle < 0)
                {
                    angle = angle % (2.0 * Math.PI);
                    angle = Math.Abs(angle);
                }

                angle = angle % (2.0 * Math.PI);
                // A value still equal to a full turn after the modulo is treated as no change and
                // is not written.
                if (!angle.IsDoublesEqual(2.0 * Math.PI))
                {
                    BeamCreator.SetSectionRotationParameter(fi, angle, settings);
                    if (RegenerateDocumentBeforeAfterRotate)
                    {
                        DocumentRefreshUtils.RegenerateDocument(fi.Document);
                    }
                }
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Subtracts floorAngle from the current section rotation with no normalization. For
        /// example, current 0.3 and floorAngle 0.1 give 0.2.
        /// </summary>
        public static void RotateBeamByCustomSectionRotationAngleHorizontalElementFloor(FamilyInstance fi,
            double floorAngle,
            FrameVectors fv, TotalFrame.CreateBeamSettings settings)
        {
            try
            {
                var angle = BeamCreator.GetSectionRotation(fi) - floorAngle;

                BeamCreator.SetSectionRotationParameter(fi, angle, settings);
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Like the floor variant, but the correction is reversed for braces whose location vector
        /// does not point to the LeftToRight side. For example, current 0.3 and floorAngle 0.1 give
        /// 0.4 for such a brace.
        /// </summary>
        public static void RotateBeamByCustomSectionRotationAngleHorizontalElementFloorBrace(FamilyInstance fi,
            double floorAngle,
            FrameVectors fv, TotalFrame.CreateBeamSettings settings)
        {
            try
            {
                var draw = fi.GetVectorOfElementLocationCurve();
                if (!draw.IsVectorPointingToSide(fv.LeftToRight))
                {
                    floorAngle = -floorAngle;
                }

                var angle = BeamCreator.GetSectionRotation(fi) - floorAngle;

                BeamCreator.SetSectionRotationParameter(fi, angle, settings);
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Acts only on beams that can flip and are flipped. When rotate180FacingLeftToRight is
        /// false, the flip is always removed; when it is true, the flip is removed only if the
        /// facing already equals rightDir. Joins are disallowed around the change.
        /// </summary>
        internal static void FixFlip(FamilyInstance beam, XYZ rightDir, bool rotate180FacingLeftToRight)
        {
            try
            {
                if (beam != null && beam.CanFlipFacing && beam.FacingFlipped)
                {
                    BeamCreator.DisallowJoinsRotate(beam);
                    if (!rotate180FacingLeftToRight)
                    {
                        beam.flipFacing();
                    }
                    else
                    {
                        if (beam.FacingOrientation.IsAlmostEqualTo(rightDir))
                        {
                            beam.flipFacing();
                        }
                    }

                    BeamCreator.AllowJoinsRotate(beam);
                }
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Does nothing for null, non-flippable or unflipped instances, as decided by
        /// IsFlippedFacing.
        /// </summary>
        public static void RemoveFacingFlip(FamilyInstance beam)
        {
            try
            {
                if (IsFlippedFacing(beam))
                {
                    beam.flipFacing();
                }
            }
            catch
            {
                //ignored
            }
        }

        public static bool IsFlippedFacing(FamilyInstance beam)
        {
            return beam != null && beam.CanFlipFacing && beam.FacingFlipped;
        }

        /// <summary>
        /// Casts the stored integer to the enum, with Wood as the fallback when an exception
        /// occurs.
        /// </summary>
        internal StructuralMaterialType GetStrMaterialType()
        {
            try
            {
                return (StructuralMaterialType)this.MaterialClass;
            }
            catch
            {
                //ignored
            }
            return StructuralMaterialType.Wood;
        }

        /// <summary>
        /// Returns true for every instance; MaterialClass is not consulted.
        /// </summary>
        public bool IsWoodConfiguration()
        {
            return true;
        }

        /// <summary>
        /// Copies, through reflection, every instance field declared on CommonTypeInfoBase, public
        /// or private. Auto-properties are included because their storage is a private instance
        /// field, while the static RegenerateDocumentBeforeAfterRotate and fields declared in
        /// derived types are not copied. Reference values such as Doc and the snapshot objects end
        /// up shared with from. An exception stops the copy at that field and is swallowed, so a
        /// null from copies nothing.
        /// </summary>
        public void CopyCommonTypeInfoBaseFields(CommonTypeInfoBase from)
        {
            try
            {
                var selfType = typeof(CommonTypeInfoBase);
                var fields = selfType.GetFields(System.Reflection.BindingFlags.Instance |
                                                System.Reflection.BindingFlags.Public |
                                                System.Reflection.BindingFlags.NonPublic);

                foreach (var field in fields)
                {
                    var val = field.GetValue(from);
                    field.SetValue(this, val);
                }
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Same as the overload below, discarding flipWasTriedToApply.
        /// </summary>
        public static bool RotateByRightSideRotateType(TotalFrame frame, FamilyInstance beam, FrameSide side,
            bool rotate180)
        {
            return RotateByRightSideRotateType(frame, beam, side, rotate180,
                out _);
        }

        /// <summary>
        /// Applies the frame's RIGHT_SIDE_ROTATE_TYPE to one beam and returns the effective flip:
        /// rotate180, or its inverse where a right-side beam is aimed or flipped the other way. It
        /// returns false if an exception occurs or no case matches.
        /// </summary>
        public static bool RotateByRightSideRotateType(TotalFrame frame, FamilyInstance beam, FrameSide side,
            bool rotate180, out bool flipWasTriedToApply)
        {
            flipWasTriedToApply = false;
            var result = false;
            try
            {
                var rt = frame.CommonWallFrameInfo.ToolsSettings.RIGHT_SIDE_ROTATE_TYPE;
                var directionXYZ = frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                var oppositeDir = directionXYZ.Negate();
                switch (rt)
                {
                    // None: beams on every side aim along the start-to-end direction.
                    case RightSideRotateType.None:
                        RotateBeamRevit(frame.GetCreateBeamData(), beam, directionXYZ, rotate180);
                        result = rotate180;
                        break;
                    // Rotate: right-side beams aim at the opposite direction, so rotate180 false
                    // on the right gives a result of true.
                    case RightSideRotateType.Rotate:
                        if (side == FrameSide.Left)
                        {
                            RotateBeamRevit(frame.GetCreateBeamData(), beam, directionXYZ, rotate180);
                            result = rotate180;
                        }
                        else
                        {
                            RotateBeamRevit(frame.GetCreateBeamData(), beam, oppositeDir, rotate180);
                            result = !rotate180;
                        }

                        break;
                    // Flip: any existing flip is cleared first and the beam is aimed like a
                    // left-side one. Right-side beams then get a facing flip toward the opposite
                    // direction, and the result is inverted only if FlipFacingIfNeeded returns
                    // true.
                    case RightSideRotateType.Flip:
                        FixFlip(beam, oppositeDir, frame.Get180());
                        RotateBeamRevit(frame.GetCreateBeamData(), beam, directionXYZ, rotate180);
                        result = rotate180;
                        if (side == FrameSide.Right)
                        {
                            flipWasTriedToApply = true;
                            if(BeamUtils.FlipFacingIfNeeded(beam, oppositeDir))
                                result = !rotate180;
                        }

                        break;
                }
                // Reached for every rotate type, including values no case matches, unless an
                // earlier call threw.
                BeamCreator.SetFlipedParameter(beam, directionXYZ, frame.Get180());
            }
            catch
            {
            }
            return result;
        }


        /// <summary>
        /// Builds the boolean rule parameter for butt-end joining, keyed groupName +
        /// "rpExtendEnds", captioned with groupIdent plus the localized text, and seeded from
        /// ExtendEnds. It is shown when extendEndsEnabled or OPEN_ALL_TREE is set.
        /// </summary>
        public RuleParameterExtended CreateExtendEndsParameter(string groupName, string groupIdent, bool extendEndsEnabled)
        {
            var rpExtendEnds = RuleParameterExtended.CreateBooleanParameter(groupName + "rpExtendEnds"
                , groupIdent + FramingLocalizationUtils.GetString("globalCaptionButtEndsJoin"), ExtendEnds, true);
            rpExtendEnds.IsVisible = extendEndsEnabled || GLOBAL_SETTINGS.OPEN_ALL_TREE;
            return rpExtendEnds;
        }
    }
}
