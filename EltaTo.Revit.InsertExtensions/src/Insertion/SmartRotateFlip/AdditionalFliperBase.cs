/*
 * Base for the flipper classes: stores the rule they decide by and offers hand and facing flips. A
 * flip happens only when the instance permits it and the flip call returns true, and the document
 * is then regenerated so later orientation reads are current. Null details and exceptions are
 * ignored.
 */
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace EltaTo.Revit.InsertExtensions.Insertion.SmartRotateFlip
{
    public class AdditionalFliperBase
    {
        protected SDRule Rule;
        public AdditionalFliperBase(SDRule rule)
        {
            Rule = rule;
        }

        protected void FlipHand(FamilyInstance detail)
        {
            try
            {
                if ((detail?.CanFlipHand == true) && detail.flipHand())
                {
                    detail.Document.RegenerateDocument();
                }
            }
            catch
            {
                
            }
        }

        protected void FlipFacing(FamilyInstance detail)
        {
            try
            {
                if (detail?.CanFlipFacing == true && detail.flipFacing())
                {
                    detail.Document.RegenerateDocument();
                }
            }
            catch
            {
            }
        }
    }
}
