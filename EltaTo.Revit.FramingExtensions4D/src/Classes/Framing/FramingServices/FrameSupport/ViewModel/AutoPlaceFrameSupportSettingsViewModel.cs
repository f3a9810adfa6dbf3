/*
 * Shows the eight IntersectWith flags as a selectable list with two column captions for the
 * settings dialog, and writes the choices back. The constructor makes one item per flag, with a
 * localized caption and the flag's current value as its starting selection. UpdateModel later
 * finds each item's flag by comparing DisplayName with the same localized strings, not by
 * position. The caption keys in both places must therefore stay the same, and each caption should
 * be distinct. FrameSupportConfigutationPicker calls UpdateModel only after the dialog is
 * accepted.
 */
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Library;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.ViewModel
{
    public class AutoPlaceFrameSupportSettingsViewModel
    {
        public AutoPlaceFrameSupportSettingsViewModel(AutoPlaceFrameSupportSettings model)
        {
            // Column captions are fixed English text, unlike the localized item captions.
            IntersectWithFrameElements.DisplayColumnCaption = "Intersect with";
            IntersectWithFrameElements.SelectColumnCaption = "Intersect";
            // Each item receives the flag by ref, a caption and the flag's current value.
            IntersectWithFrameElements.Items = new List<MultiSelectItemModel<bool>>()
            {
                new MultiSelectItemModel<bool>(ref model.IntersectWith.FrameEnds, FramingLocalizationUtils.GetString("globalCaptionEndConnectionStud"), model.IntersectWith.FrameEnds),
                new MultiSelectItemModel<bool>(ref model.IntersectWith.Studs, FramingLocalizationUtils.GetString("globalCaptionVerticalStud"), model.IntersectWith.Studs),
                new MultiSelectItemModel<bool>(ref model.IntersectWith.OpeningSettings.King, FramingLocalizationUtils.GetString("globalCaptionKingStud"), model.IntersectWith.OpeningSettings.King),
                new MultiSelectItemModel<bool>(ref model.IntersectWith.OpeningSettings.Trimmer, FramingLocalizationUtils.GetString("globalCaptionTrimmer"), model.IntersectWith.OpeningSettings.Trimmer),
new MultiSelectItemModel<bool>(ref model.IntersectWith.OpeningSettings.TopTrimmer, FramingLocalizationUtils.GetString("globalCaptionTopTrimmer"), model.IntersectWith.OpeningSettings.TopTrimmer),
new MultiSelectItemModel<bool>(ref model.IntersectWith.OpeningSettings.BottomTrimmer, FramingLocalizationUtils.GetString("globalCaptionBottomTrimmer"), model.IntersectWith.OpeningSettings.BottomTrimmer),
new MultiSelectItemModel<bool>(ref model.IntersectWith.OpeningSettings.TopCripple, FramingLocalizationUtils.GetString("globalCaptionTopCripple"), model.IntersectWith.OpeningSettings.TopCripple),
new MultiSelectItemModel<bool>(ref model.IntersectWith.OpeningSettings.BottomCripple, FramingLocalizationUtils.GetString("globalCaptionBottomCripple"), model.IntersectWith.OpeningSettings.BottomCripple), 


            };
        }

        /// <summary>
        /// Same literal as the key TreeWindowTabContentTemplateSelector looks up; the selector uses
        /// its own copy rather than reading this property.
        /// </summary>
        public string TemplateName { get; set; } = "FrameSupportPickIntersectingElements";

        public MultiSelectItemsWithColumnCaptions<bool> IntersectWithFrameElements { get; set; } =
            new MultiSelectItemsWithColumnCaptions<bool>();

        /// <summary>
        /// Each item sets every flag whose localized caption equals its DisplayName. An item
        /// matching no caption is ignored, and a flag matched by no item keeps its value.
        /// </summary>
        public void UpdateModel(AutoPlaceFrameSupportSettings model)
        {
            // Null Items leaves the model as it was.
            if (IntersectWithFrameElements.Items != null)
            {
                foreach (var i in IntersectWithFrameElements.Items)
                {
                    // The checks are separate ifs, not else-if. If two captions were localized to
                    // the same text, say Trimmer and Top Trimmer, both items would set both flags,
                    // and the later item's IsSelected would win for both.
                    if (i.DisplayName == FramingLocalizationUtils.GetString("globalCaptionEndConnectionStud"))
                    {
                        model.IntersectWith.FrameEnds = i.IsSelected;
                    }

                    if (i.DisplayName == FramingLocalizationUtils.GetString("globalCaptionVerticalStud"))
                    {
                        model.IntersectWith.Studs = i.IsSelected;
                    }

                    if (i.DisplayName == FramingLocalizationUtils.GetString("globalCaptionKingStud"))
                    {
                        model.IntersectWith.OpeningSettings.King = i.IsSelected;
                    }
                    if (i.DisplayName == FramingLocalizationUtils.GetString("globalCaptionTrimmer"))
                    {
                        model.IntersectWith.OpeningSettings.Trimmer = i.IsSelected;
                    }
                    if (i.DisplayName == FramingLocalizationUtils.GetString("globalCaptionTopTrimmer"))
                    {
                        model.IntersectWith.OpeningSettings.TopTrimmer = i.IsSelected;
                    }
                    if (i.DisplayName == FramingLocalizationUtils.GetString("globalCaptionBottomTrimmer"))
                    {
                        model.IntersectWith.OpeningSettings.BottomTrimmer = i.IsSelected;
                    }
                    if (i.DisplayName == FramingLocalizationUtils.GetString("globalCaptionTopCripple"))
                    {
                        model.IntersectWith.OpeningSettings.TopCripple = i.IsSelected;
                    }
                    if (i.DisplayName == FramingLocalizationUtils.GetString("globalCaptionBottomCripple"))
                    {
                        model.IntersectWith.OpeningSettings.BottomCripple = i.IsSelected;
                    }

                }
               
            }
        }
    }
}
