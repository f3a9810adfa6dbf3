using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Utilities.SerializationUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// One slot of a segment's beams as the frame keeps it: the unique id of the beam placed in
    /// the model, the pieces it was split into, and settings that survive the beam being
    /// rebuilt (deleted, flipped or moved by the user, split ends).
    /// </summary>
    public partial class FramingBeam
    {
        public FramingBeam()
        {
        }

        public FramingBeam(Element beam) : this(beam, string.Empty)
        {
        }

        public FramingBeam(Element beam, string tag)
        {
            Initalize(beam);
            Tag = tag;
        }

        /// <summary>
        /// A new beam in the slot of an earlier one: the tag, settings and split pieces of the
        /// earlier slot are kept.
        /// </summary>
        public FramingBeam(Element beam, FramingBeam previous)
        {
            if (previous != null)
            {
                Tag = previous.Tag;
                Settings = previous.Settings;
                SplittedBeams = previous.SplittedBeams;
            }

            Initalize(beam);
        }

        public string BeamUID { get; set; }

        public string Tag { get; set; }

        public SerializableDictionary<string, object> Settings { get; set; }

        public List<FramingBeam> SplittedBeams { get; set; } = new List<FramingBeam>();

        public void Initalize(Element beam)
        {
            BeamUID = beam?.UniqueId;
        }

        /// <summary>
        /// The beam in the model, or null when none was placed or it was deleted.
        /// </summary>
        public Element GetBeam(Document doc)
        {
            if (doc == null || string.IsNullOrEmpty(BeamUID))
            {
                return null;
            }

            Element beam = doc.GetElement(BeamUID);
            return beam != null && beam.IsValidObject ? beam : null;
        }

        public bool HasSplits()
        {
            return SplittedBeams != null && SplittedBeams.Count > 0;
        }

        /// <summary>
        /// The beam and the beams of its split pieces that are in the model.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return GetBeamAndSplittedBeams(doc, true);
        }

        /// <summary>
        /// The beams of the split pieces; the unsplit beam is among them when the beam has no
        /// pieces, or when asked for.
        /// </summary>
        public List<FamilyInstance> GetBeamAndSplittedBeams(Document doc, bool includeUnSplitBeam = false)
        {
            var result = new List<FamilyInstance>();
            if (includeUnSplitBeam || !HasSplits())
            {
                if (GetBeam(doc) is FamilyInstance beam)
                {
                    result.Add(beam);
                }
            }

            foreach (FramingBeam piece in SplittedBeams ?? new List<FramingBeam>())
            {
                if (piece?.GetBeam(doc) is FamilyInstance pieceBeam && result.All(x => x.Id != pieceBeam.Id))
                {
                    result.Add(pieceBeam);
                }
            }

            return result;
        }

        /// <summary>
        /// Deletes the beam and its split pieces from the model. The slot and its settings stay,
        /// so a beam deleted on purpose is not placed again.
        /// </summary>
        public void RemoveAll(Document doc)
        {
            List<ElementId> ids = GetAllBeams(doc).Select(x => x.Id).ToList();
            if (ids.Count > 0)
            {
                doc.Delete(ids);
            }
        }

        public bool HasSetting(string key)
        {
            return Settings != null && Settings.ContainsKey(key);
        }

        /// <summary>
        /// False when the setting is missing or holds no bool.
        /// </summary>
        public bool GetBoolSetting(string key)
        {
            return Settings != null && Settings.TryGetValue(key, out object value) && value is bool flag && flag;
        }

        public void SetSetting(string key, object value)
        {
            if (Settings == null)
            {
                Settings = new SerializableDictionary<string, object>();
            }

            Settings[key] = value;
        }

        public void RemoveSetting(string key)
        {
            Settings?.Remove(key);
        }
    }
}
