/*
 * Creation data for an additional vertical element. It adds to the stored settings the frame side,
 * the created segment, the start segment it attaches to, and a tag. Settings are copied in by
 * reflection and given their own AdditionalVerticalBlockSettings. PickExternalInternal decides
 * which way the external vector points, and the segment helpers read the start line from the
 * document and keep CreatedSegment's curve current.
 */
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Line = Autodesk.Revit.DB.Line;
using System.Reflection;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    public class AdditionalVerticalCreateData : AdditionalVerticalInfo,
        AdditionalVerticalBlock.IVerticalBlock
    {
        /// <summary>
        /// Marked XmlIgnore, so the side is not saved and must be set again after loading.
        /// </summary>
        [XmlIgnore] public FrameSide Side;
        public FrameSegment CreatedSegment { get; set; }
        public LineBeamAndSegmentUID StartSegment { get; set; }

        public string AdditionalElementTag { get; set; }


        public AdditionalVerticalCreateData()
        {
        }



        public AdditionalVerticalCreateData(AdditionalVerticalInfo additionalVerElementSettings)
        {
            CopyFieldsFrom(additionalVerElementSettings);
        }

        /// <summary>
        /// Reflection over the fields of AdditionalVerticalInfo copies the backing fields of its
        /// auto-properties. That copy also makes _settings point at the source's object. Settings
        /// is then replaced with a new AdditionalVerticalBlockSettings built from the source, so
        /// the two no longer share it. Fields that fail to copy are skipped.
        /// </summary>
        public virtual void CopyFieldsFrom(AdditionalVerticalInfo additionalVerElementSettings)
        {
            try
            {
                var sourceFields = typeof(AdditionalVerticalInfo).GetFields(
                    BindingFlags.NonPublic
                    | BindingFlags.Instance
                    | BindingFlags.Public
                );

                foreach (var fieldInfo in sourceFields)
                {
                    try
                    {
                        fieldInfo.SetValue(this, fieldInfo.GetValue(additionalVerElementSettings));
                    }
                    catch
                    {
                        // ignored
                    }
                }

                Settings = new AdditionalVerticalBlockSettings(additionalVerElementSettings.Settings);
            }
            catch
            {
                // ignored
            }
        }

       

        /// <summary>
        /// The vector can be negated up to three times. With rotation disabled, on a wood wall and
        /// with rotate180FacingLeftToRight false, it is negated twice and comes back unchanged.
        /// With the same inputs on a host that is not a wood wall, it comes back negated.
        /// </summary>
        internal XYZ PickExternalInternal(XYZ externalVector, bool rotate180FacingLeftToRight)
        {
            if (!AdditionalElementCreateData.IsAdditionalElementRotationDisabled())
            {
                // When rotation is enabled, a non-wall host with the wood tool flips the vector.
                // Otherwise it flips only when the element is added to the internal side.
                if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.Wall &&
                    GLOBAL_STATE.IsWoodTool())
                    externalVector = externalVector.Negate();
                else
                    if (AddToSide == BraceAddPossiton.ToInternalSide)
                    externalVector = externalVector.Negate();
            }

            if (!rotate180FacingLeftToRight)
                externalVector = externalVector.Negate();
            if (GLOBAL_STATE.IsWoodWall())
            {
                if (!rotate180FacingLeftToRight)
                    externalVector = externalVector.Negate();
            }

            return externalVector;
        }

        /// <summary>
        /// Refreshes the start segment from the document and frame before reading SegmentLine.
        /// Returns null when no start segment is set.
        /// </summary>
        public Line GetStartSegmentLine(Document doc, TotalFrame frame)
        {
            if (StartSegment != null)
            {
                StartSegment.GetSegmentBeamAndRefreshInfo(doc, frame);
                return StartSegment.SegmentLine;
            }

            return null;
        }

        /// <summary>
        /// Creates the segment from the curve on the first call. SetCurve still runs afterward, so
        /// existing and new segments end up in the same state.
        /// </summary>
        public void InitAndSetCurve(Curve blockCenterCurve)
        {
            if (CreatedSegment == null)
                CreatedSegment = new FrameSegment(blockCenterCurve);
            CreatedSegment.ProfileCurve.SetCurve(blockCenterCurve);
        }
    }
}
