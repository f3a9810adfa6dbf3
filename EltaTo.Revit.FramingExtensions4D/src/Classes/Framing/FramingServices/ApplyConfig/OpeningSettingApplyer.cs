/*
 * Pairs a Revit document with a frame so that Apply can take one of that frame's openings together
 * with an opening configuration.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig
{

    public class OpeningSettingApplyer
    {
        private readonly Document _doc;
        private readonly TotalFrame _frame;


        public OpeningSettingApplyer(Document doc, TotalFrame frame)
        {
            _doc = doc;
            _frame = frame;
        }
        public void Apply(FrameOpening fOpening, FrameInfoOpeningConfig openingConfig)
        {
        }
    }
}
