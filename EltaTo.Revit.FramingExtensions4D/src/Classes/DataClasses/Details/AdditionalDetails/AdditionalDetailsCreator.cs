/*
 * Creates additional stiffening detail family instances on the members of a wall frame, one pass
 * for each configuration tab in the manager's settings. For each tab, the code makes that tab the
 * active configuration and collects the selected stud and plate members, dropping any flagged to
 * skip. It resolves the symbol for the current layer width and places details on each member. On
 * each member it picks the largest face toward a search direction, then walks a row of points,
 * projecting each one onto a face. New instances get a hole cut in the member, a framing mark and
 * copied parameters. Errors are swallowed at every level, so a failure only leaves fewer ids.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.CreateElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using EltaTo.Utilities;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    /// <summary>
    ///  Создаёт детали согласно конфигурации дополнительных деталей для жесткости.
    /// </summary>
    public class AdditionalDetailsCreator : AdditionalDetailsCreatorSimple
    {
        /// <summary>
        /// Supplies the frame, its host, the document and the current layer width to every creation
        /// step.
        /// </summary>
        private readonly WallFramingManager _frameManager;

        /// <summary>
        /// The base receives the host document and an initial configuration; the per-tab Create
        /// later replaces that configuration for each tab.
        /// </summary>
        public AdditionalDetailsCreator(WallFramingManager frameManager, DetailOnVerticalConfig configuration)
            : base(frameManager.FrameHost.Document, configuration)
        {
            _frameManager = frameManager;
        }

        /// <summary>
        ///  Создаёт доп детали и заполняет список новыми ук элементами вставки.
        /// </summary>
        public void Create(AdditionalDetailsManager additionalDetailsManager)
        {
            // The per-tab call catches its own errors, so this catch only covers failures such as
            // reading the settings; any ids already added stay in the list.
            try
            {
                // The list is replaced rather than appended to, so ids from an earlier run are
                // dropped from the manager.
                additionalDetailsManager.AdditionalDetails = new List<string>();
                foreach (var config in additionalDetailsManager.Settings.AdditionalTabs)
                {
                    additionalDetailsManager.AdditionalDetails.AddRange(Create(config));
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        ///  Создаёт детали согласно конфигурации доп деталей, заполняет и возвращает уник айдишники новых элементов.
        /// </summary>
        private List<string> Create(DetailOnVerticalConfig config)
        {
            // Must run first: the placement methods below read spacing, amount, offsets, rotation
            // and origin type from _configuration, not from the parameter.
            _configuration = config;
            List<string> additionalDetailsIds = new();

            try
            {
                // Studs use the additional-details stud options; plates are fetched with default
                // options.
                GetElementsToInsertTo(config, out var studs, out var plates);

                // Studs come first and plates after them in one list; the predicate below is what
                // tells them apart later.
                List<FamilyInstance> elementsToInsert = new(studs);
                elementsToInsert.AddRange(plates);
                // With no members, the symbol is never resolved and an empty list is returned.
                if (elementsToInsert.Any())
                {
                    FamilySymbol fs = config.GetSymbol(_frameManager.FrameHost.Document,
                        _frameManager.CurrentLayerWidth);
                    // Matches by element Id against the stud list only, so a plate never satisfies
                    // it.
                    System.Predicate<Element> isElementStud = e => studs.Any(el => el.Id == e.Id);
                    additionalDetailsIds = Create(elementsToInsert, fs, isElementStud)
                        .Select(x => x.UniqueId)
                        .ToList();
                }
            }
            catch
            {
                // ignored
            }

            return additionalDetailsIds;
        }

        /// <summary>
        ///  Вставляет деталь на переданные элементы и возвращает список добавленных новых элементов.
        /// </summary>
        private List<FamilyInstance> Create(
            List<FamilyInstance> studs,
            FamilySymbol fs,
            System.Predicate<Element> isElementStud)
        {
            var result = new List<FamilyInstance>();
            try
            {
                // A null or empty list or a missing symbol gives an empty result without touching
                // the document.
                if (studs is { Count: > 0 } && fs is not null)
                {
                    TotalFrame wall = _frameManager.Frame;
                    FramingHost frameHost = _frameManager.FrameHost;

                    foreach (var stud in studs)
                    {
                        List<FamilyInstance> newElements = new();
                        var isPlate = BeamAutoParameterFiller.IsPlate(stud);
                        var isStud = BeamAutoParameterFiller.IsStud(stud);
                        // The direction depends on whether the member is a plate and on the
                        // frame's V axis.
                        XYZ searchDirection = GetSearchDirection(stud, isPlate, wall.CommonWallFrameInfo.FrameV);

                        try
                        {
                            var facesByFacing =
                                GetBiggestFaceByDirectionIncludedNested(stud, searchDirection, isElementStud, false);
                            if (facesByFacing.Count > 0)
                            {
                                // OrderBy followed by Last picks the face with the greatest area;
                                // on equal areas the later face in the list wins.
                                var faceForInsert = facesByFacing.OrderBy(x => x.Face.Area).Last(); // наибольший
                                if (faceForInsert is not null)
                                {
                                    try
                                    {
                                        // A failure here is ignored and placement still goes
                                        // ahead.
                                        wall.InitAdditionalManagerIfEmpty();
                                    }
                                    catch
                                    {
                                        // ignored
                                    }

                                    // StartAndEndPoint is handled as two runs: this first run
                                    // starts from the start point, and the block below adds a
                                    // second run from the end point.
                                    var pointType = _configuration.DefaultOriginPointType;
                                    if (pointType == OriginPointType.StartAndEndPoint)
                                        pointType = OriginPointType.StartPoint;

                                    var zeroPoint =
                                        GetInitialZeroPointAndPlacingVector(out var placingVector,
                                            stud,
                                            defaultOriginPointType: pointType);
                                    newElements = Create(
                                        fs,
                                        zeroPoint,
                                        stud,
                                        isStud,
                                        faceForInsert,
                                        placingVector,
                                        facesByFacing,
                                        searchDirection);

                                    // Checks the configured type, not the adjusted pointType, so
                                    // only StartAndEndPoint triggers the second run.
                                    if (_configuration.DefaultOriginPointType ==
                                        OriginPointType.StartAndEndPoint)
                                    {
                                        zeroPoint = GetInitialZeroPointAndPlacingVector(out placingVector,
                                            stud,
                                            defaultOriginPointType: OriginPointType.EndPoint);
                                        newElements.AddRange(Create(
                                            fs,
                                            zeroPoint,
                                            stud,
                                            isStud,
                                            faceForInsert,
                                            placingVector,
                                            facesByFacing,
                                            searchDirection));
                                    }
                                }
                            }

                            // Each new detail cuts a hole in its member; with no new details this
                            // does nothing.
                            newElements.ForEach(x => DetailsUpdaterBase.CutHole(_doc, stud, x));

                            if (newElements.Count > 0)
                            {
                                result.AddRange(newElements);
                                try
                                {
                                    // The marker is looked up again for every member, and every
                                    // instance in result so far is given the DetailsOnVerticalFace
                                    // mark.
                                    var marker = FrameMarker.GetFrameMarker(wall, frameHost);
                                    result.ForEach(x => marker.SetFramingMark(x, StudType.DetailsOnVerticalFace));
                                    // Parameters in the model-properties group are copied from the
                                    // host that GetDetailHost returns, which is the member itself.
                                    newElements.ForEach(x =>
                                        ParameterCopier.CopyParametersFromConnectsToInsertedElement(
                                            GetDetailHost(x, stud), x, GroupTypeId.AdskModelProperties, true, true));
                                }
                                catch
                                {
                                    // ignored
                                }
                            }
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return result;
        }

        /// <summary>
        ///  Создаёт детали на переданных точках вдоль грани.
        /// </summary>
        private List<FamilyInstance> Create(
            FamilySymbol fs,
            XYZ zeroPoint,
            FamilyInstance stud,
            bool isStud,
            FaceAndTransfom faceForInsert,
            XYZ placingVector,
            List<FaceAndTransfom> facesByFacing,
            XYZ searchDirection)
        {
            // The start point is adjusted in three steps: a virtual intersection if needed, a
            // recalculation against the planar face and the member's curve, then BottomStartOffset
            // along placingVector.
            FramingHost frameHost = _frameManager.FrameHost;
            List<FamilyInstance> result = new();
            // The datum plane is chosen from the point before any adjustment.
            FrameDatumPlane fp = GetFrameDatumPlane(frameHost, zeroPoint);

            zeroPoint = RecalculateZeroPointFromVirtualIntersectionIfNeeded(zeroPoint, stud, out var useVirtual);
            // The face is cast with as, so a non-planar face reaches RecalculateZeroPoint as null.
            zeroPoint = RecalculateZeroPoint(fp, zeroPoint, isStud,
                faceForInsert.Face as PlanarFace, stud.GetLocationCurveCurve(), placingVector);
            zeroPoint = fp.OffsetPointOnLayerSurface(zeroPoint, placingVector, _configuration.BottomStartOffset);

            var xyz = zeroPoint;
            // A TotalAmount of zero or less creates nothing. For example, with TotalAmount 3,
            // attempts are made at the adjusted start and then at one and two DistanceSpacing
            // offsets from it.
            for (int i = 0; i < _configuration.TotalAmount; i++)
            {
                try
                {
                    var currentFaceForInsert = faceForInsert;

                    // The target face can change from one step to the next, so each point goes to
                    // the face chosen for that position.
                    currentFaceForInsert = GetMostDistantFaceToInsert(
                        facesByFacing,
                        xyz,
                        searchDirection,
                        currentFaceForInsert);
                    try
                    {
                        // The point is moved into the face's local coordinates through the inverse
                        // transform, projected, and moved back with T below.
                        var projPoint = currentFaceForInsert.Face.GetPointProjected(
                            currentFaceForInsert.T.Inverse.OfPoint(xyz));

                        if (projPoint is not null)
                        {
                            var p = currentFaceForInsert.T.OfPoint(projPoint);
                            if (p is not null)
                            {
                                // A zero vector is passed as the reference direction for the
                                // face-based instance.
                                XYZ faceN = XYZ.Zero;
                                var fi = _doc.NewFamilyInstance(
                                    currentFaceForInsert.Face, p, faceN, fs);
                                if (fi is not null)
                                {
                                    // Turns the instance's facing toward the negated normal of the
                                    // host's Fv plane.
                                    DetailsUpdaterBase.FlipFacingToDirection(fi, frameHost.Fv.Normal.Negate());
                                    result.Add(fi);

                                    // Для встроенных пользовательских семейств.
                                    if (fi.CanFlipWorkPlane && _configuration.FlipWorkPlane)
                                    {
                                        fi.IsWorkPlaneFlipped = true;
                                    }

                                    // Stores the frame host's UniqueId on the instance.
                                    StudInfo.PersistOn(fi, frameHost.UniqueId);
                                    if (!_configuration.RotateAngle.Is0Or360Angle())
                                    {
                                        // The document is regenerated before the location is read,
                                        // so the rotation axis passes through the instance's
                                        // current point along the face normal.
                                        _doc.RegenerateDocument();
                                        var line = fi.GetLocationPointPoint()
                                            .NewLineUnbound(currentFaceForInsert.GetNormal());
                                        TransformationUtils.RotateElement(fi, line, _configuration.RotateAngle, true);
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }
                catch
                {
                    // ignored
                }

                // Смещается расстояние, не смотря на успех создания или нет детали.
                xyz = fp.OffsetPointOnLayerSurface(xyz, placingVector, _configuration.DistanceSpacing, isStud);
            }

            return result;
        }

        /// <summary>
        /// Получает элемент, на который забивается деталь. Важно для связки со стойкой.
        /// </summary>
        public Element GetDetailHost(FamilyInstance detail, Element nonNestedHost)
        {
            // Ignores the detail and always returns the member passed in, so parameters are always
            // copied from that member.
            return nonNestedHost;
        }

        /// <summary>
        ///  Возвращает элементы для вставки, согласно переданной конфигурации.
        /// </summary>
        private void GetElementsToInsertTo(DetailOnVerticalConfig config, out List<FamilyInstance> studs,
            out List<FamilyInstance> plates)
        {
            // Only stud types marked IsSelected in the tab are requested; plate types are selected
            // the same way below.
            studs = _frameManager.Frame.GetBeams(
                _frameManager.FrameHost.Document,
                config.StudTypes.SelectedStudTypes.Where(x => x.IsSelected).Select(x => x.Item).ToList(),
                FrameBeamsOptions.GetAdditionalDetailsStudOptions());
            plates = _frameManager.Frame.GetBeams(
                _frameManager.FrameHost.Document,
                config.PlateTypes.SelectedStudTypes.Where(x => x.IsSelected).Select(x => x.Item).ToList());
            Filter(studs);
            Filter(plates);
        }

        /// <summary>
        /// Removes members whose "Skip Additional Details" parameter reads true; a null list is
        /// left as it is.
        /// </summary>
        private void Filter(List<FamilyInstance> elements)
        {
            elements?.RemoveAll(e => e.GetParameterValueAsBooleanNotNullableInstanceOrType("Skip Additional Details"));
        }
    }
}
