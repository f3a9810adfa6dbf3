/*
 * Splits a joined opening into one frame module for each opening it contains, then writes the
 * module parameters. For each contained opening, taken by index, the mapper gathers the framing
 * members that belong to that opening alone. The numberer supplies the opening's number, and the
 * mark is built from the wall mark, the opening element's mark and that number. Most steps catch
 * exceptions and fall back to empty lists, so a failure gives fewer modules or fewer members
 * instead of an error.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameModules;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark {
  public class JoinedOpeningSeparateOpeningsFmModuleWriter {

    /// <summary>
    /// Builds all the modules first, then writes each one through FmModuleWriter. An exception in
    /// any write stops the remaining writes without an error.
    /// </summary>
    public static void SetFmModuleParameters(JoinedFrameOpening jOpening, Document doc, TotalFrame frame,
      string wallMark, JoinedOpeningUpdater jUpdater, string fmModuleType, string fmModuleMark,
      string openingMark, string fmModuleMarkOpeningNumber, FrameOpeningsNumberer openingNumberer) {
      try {
        var list = GetSeparateFmModules(jOpening, doc, frame, wallMark, jUpdater, fmModuleType, fmModuleMark,
          openingMark, fmModuleMarkOpeningNumber, openingNumberer);

        foreach(var fmModule in list) {
          FmModuleWriter.SetFmModuleParameters(fmModule.Elements, fmModule.FmModuleType, fmModule.FmModuleMark);
        }
      } catch { }
    }

    public static List<FrameModule> GetSeparateFmModules(JoinedFrameOpening jOpening, Document doc, TotalFrame frame,
      string wallMark, JoinedOpeningUpdater jUpdater, string fmModuleType, string fmModuleMark,
      string openingMark, string fmModuleMarkOpeningNumber, FrameOpeningsNumberer openingNumberer) {
      var frameModules = new List<FrameModule>();

      try {
        string sep = " ";

        var mapper = new JoinedOpeningToSeparateOpeningsWithElementsMapper(doc, frame);
        var separateOpenings = mapper.Map(jOpening, jUpdater);
        foreach(var item in separateOpenings) {
          // The number and the marks are worked out again for every separate opening, so each
          // module carries its own opening's place in the numberer's order.
          fmModuleMarkOpeningNumber = openingNumberer.GetOpeningNumber(item.SeparateOpening)
            .ToString();
          
          var elOpening = new List<Element>() { item.SeparateOpening.OpeningInfo.GetOpening(doc) };
          
          var markPars = elOpening
            .Select(x => x.GetMark());
          
          // elOpening holds a single element, so Aggregate returns that mark unchanged. The comma
          // join would only matter if there were several elements.
          openingMark = markPars.Aggregate((a, b) => a + ", " + b);

          var elements = item.Elements;
          elements.ForEach(beam => CustomJoinFmModuleManager.SetPreassembledParameter(beam, true));

          fmModuleType = "JoinedOpening";
          // Example: wallMark W1, openingMark D2 and number 3 give the mark "JoinedOpening W1 D2
          // 3".
          fmModuleMark = fmModuleType + sep + wallMark + sep + openingMark + sep + fmModuleMarkOpeningNumber;

          // Cast throws if an element is not a FamilyInstance. The outer catch then ends the loop,
          // and the modules added so far are returned.
          var fmModule = new FrameModule(elements.Cast<FamilyInstance>().ToList(),
            fmModuleMark, fmModuleType, FrameModuleSide.Undefined);
          
          frameModules.Add(fmModule);
          
        }
       

      } catch { }

      return frameModules;
    }
  }

  /// <summary>
  /// Pairs one opening of a joined opening with the framing members the mapper assigns to it.
  /// </summary>
  public class SeparateOpeningElementsInJoinedOpening {
    public FrameOpening SeparateOpening;

    /// <summary>
    /// Балки ориентированы c учетом нормалей для подрезок
    /// </summary>
    public List<Element> Elements = new();
  }


  /// <summary>
  /// Handles one joined opening per Map call and uses the stored document and frame to read beams.
  /// </summary>
  public class JoinedOpeningToSeparateOpeningsWithElementsMapper {

    private Document _doc;
    private TotalFrame _frame;

    public JoinedOpeningToSeparateOpeningsWithElementsMapper(Document doc, TotalFrame frame) {
      _doc = doc;
      _frame = frame;
    }

    public List<SeparateOpeningElementsInJoinedOpening> Map(JoinedFrameOpening jOpening, JoinedOpeningUpdater jUpdater) {
      var list = new List<SeparateOpeningElementsInJoinedOpening>();

      for(int i = 0; i < jOpening.OpeningsInJoin.Count; i++) {
        var elem = new SeparateOpeningElementsInJoinedOpening() {
          SeparateOpening = jOpening.OpeningsInJoin[i]
        };

        // Every getter except GetKingsAndTrimmers catches its own errors and returns an empty
        // list, so one missing member group does not drop the rest. An exception from
        // GetKingsAndTrimmers leaves Map and reaches the caller.
        elem.Elements.AddRange(GetKingsAndTrimmers(jOpening, i));
        elem.Elements.AddRange(GetTopSupports(jOpening, i));
        elem.Elements.AddRange(GetHeaders(jOpening, i));
        elem.Elements.AddRange(GetSills(jOpening, i));
        elem.Elements.AddRange(GetTopCripples(jOpening, jUpdater, i));
        elem.Elements.AddRange(GetBottomCripples(jOpening, i));
        elem.Elements.AddRange(GetTopTrimmers(jOpening, i));
        elem.Elements.AddRange(GetBottomTrimmers(jOpening, i));

        list.Add(elem);
      }

      return list;
    }

    private List<FamilyInstance> GetTopTrimmers(JoinedFrameOpening jOpening, int i) {
      try {
        // There are two top trimmer managers per opening, so opening i uses indexes 2i and 2i+1;
        // for example, i = 1 uses 2 and 3. If either index fails, the beams from both are
        // discarded and an empty list is returned.
        var beams = jOpening.TopTrimmerManagers[2 * i].GetAllBeams(_doc, null);
        beams.AddRange(jOpening.TopTrimmerManagers[2 * i + 1].GetAllBeams(_doc, null));
        return beams;
      } catch { }

      return new List<FamilyInstance>();
    }

    private List<FamilyInstance> GetBottomTrimmers(JoinedFrameOpening jOpening, int i) {
      try {
        var mgr = jOpening.SillPool.FindSegmentByOpeningUid(jOpening.OpeningsInJoin[i].OpeningInfo.OpeningUID);
        // Only a sill segment used by exactly one opening counts as this opening's own, and shared
        // segments give no bottom trimmers. The first opening takes the first manager and the last
        // opening takes the last manager.
        if(mgr?.SharedSegment?.SharedSegment?.SharedBetween?.Count == 1) {

          //bottom trimmer managers
          /* for each trimmer manager
           * TrimmerStudManagerWithCustomBlock
           * нижний блок отверстия состоит из:
           * - 1 краевая по левой вертикальной стороне (индекс 1 в BottomTrimmerManagers)
           * - 4 подрезки под дверь (индеки 2-5)
           * - 1 краевая по правой вертикальной стороне (индекс 6)
           * таким образом, у первого отверстия краевая по левой стороне - это первая подрезка
           * а у последнего отверстия краевая по правой стороне - это последняя подрезка
           * а у i-го отверстия: 
           * - краевая по левой стороне имеет индекс 4*i+1
           * - подрезки под дверь имеют индексы с 4*i+2 по 4*i+5
           * - краевая по правой стороне индекс 4*i+6
           */

          if(i == 0)
            return jOpening.BottomTrimmerManagers.FirstOrDefault().GetAllBeams(_doc, null);
          else if(i == jOpening.OpeningsInJoin.Count - 1)
            return jOpening.BottomTrimmerManagers.LastOrDefault().GetAllBeams(_doc, null);
          else {
            // Middle openings take managers 4i+1 through 4i+5 inclusive; for example, i = 1 gives
            // indexes 5 to 9. If a failure happens partway, the beams collected before it are
            // kept.
            int startIndex = 1 + 4 * i;
            int endIndex = startIndex + 4;
            var list = new List<FamilyInstance>();

            try {
              for(int ii = startIndex; ii <= endIndex; ii++) {
                list.AddRange(jOpening.BottomTrimmerManagers[ii].GetAllBeams(_doc, null));
              }
            } catch { }
            return list;
          }
        }
      } catch { }

      return new List<FamilyInstance>();
    }

    private List<FamilyInstance> GetTopSupports(JoinedFrameOpening jOpening, int i) {
      try {
        var pool = jOpening.TopSupportPool.FindSegmentByOpeningUid(jOpening.OpeningsInJoin[i].OpeningInfo.OpeningUID);
        // As with sills, a top support segment shared by more than one opening is left out of
        // every separate module.
        if(pool?.SharedSegment?.SharedSegment?.SharedBetween?.Count == 1) {
          return pool.Header.GetAllBeams(_doc, true);
        }
      } catch { }
      return new List<FamilyInstance>();
    }

    private List<FamilyInstance> GetHeaders(JoinedFrameOpening jOpening, int i) {
      try {
        var pool = jOpening.HeaderPool.FindSegmentByOpeningUid(jOpening.OpeningsInJoin[i].OpeningInfo.OpeningUID);
        if(pool?.SharedSegment?.SharedSegment?.SharedBetween?.Count == 1) {
          return pool.Header.GetAllBeams(_doc, true);
        }
      } catch { }
      return new List<FamilyInstance>();
    }

    private List<FamilyInstance> GetTopCripples(JoinedFrameOpening jOpening, JoinedOpeningUpdater jUpdater, int i) {
      try {
        // Cripple data and TopCrippleManagers are paired by position, so the two sequences must
        // line up. Only unshared headers that contain this opening's segment add their beams.
        return jUpdater.GetTopCrippleCreationData(jOpening)
          .Select((x, index) => new { CrippleData = x, CrippleManager = jOpening.TopCrippleManagers[index] })
          .Where(x => x.CrippleData.Header.SharedSegment?.SharedSegment?.SharedBetween?.Count == 1
            && x.CrippleData.Header.ContainsSegmentByOpeningUid(jOpening.OpeningsInJoin[i].OpeningInfo.OpeningUID))
          .SelectMany(x => x.CrippleManager.GetAllBeams(_doc, null))
          .ToList();
      } catch { }

      return new List<FamilyInstance>();
    }

    private List<FamilyInstance> GetBottomCripples(JoinedFrameOpening jOpening, int i) {
      try {
        // Sill shared segments are paired with BottomCrippleManagers by position. An index past
        // the end of the manager list throws, and the result becomes empty.
        return jOpening.SillPool.SharedSegments
          .Select((x, index) => new { CrippleData = x, CrippleManager = jOpening.BottomCrippleManagers[index] })
          .Where(x => x.CrippleData.SharedSegment?.SharedSegment?.SharedBetween?.Count == 1
            && x.CrippleData.ContainsSegmentByOpeningUid(jOpening.OpeningsInJoin[i].OpeningInfo.OpeningUID))
          .SelectMany(x => x.CrippleManager.GetAllBeams(_doc, null))
          .ToList();

      } catch { }

      return new List<FamilyInstance>();
    }

    private List<FamilyInstance> GetSills(JoinedFrameOpening jOpening, int i) {
      try {
        var sharedSegment = jOpening.SillPool.FindSegmentByOpeningUid(jOpening.OpeningsInJoin[i].OpeningInfo.OpeningUID);
        if(sharedSegment?.SharedSegment?.SharedSegment?.SharedBetween?.Count == 1) {
          return sharedSegment.Sill.GetAllBeams(_doc, true);
        }
      } catch { }
      return new List<FamilyInstance>();
    }

    private List<FamilyInstance> GetKingsAndTrimmers(JoinedFrameOpening jOpening, int i) {
      var croppedOpening = jOpening.GetLeftRightTrimmersOrKingsOfSingleOpening(i, null, _doc, _frame);
      return croppedOpening.GetAll(_doc);
    }
  }


}
