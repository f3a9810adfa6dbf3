using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Common.Model;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using EltaTo.WorkshopDrawings.TextNote;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// One dimensioning rule: the elements it selects (category or group) and one measure tab for
    /// each view type the rule is available in.
    /// </summary>
    [System.Xml.Serialization.XmlInclude(typeof(RebarMeasureRule))]
    public class MeasureRule : IRuleTaggingMeasure
    {
        public MeasureRule() : this(Enumerable.Empty<ElementViewType>())
        {
        }

        public MeasureRule(IEnumerable<ElementViewType> availableViews)
        {
            ID = Guid.NewGuid();
            Category = -1;
            CommonDetails = new CommonMeasureDetails();
            MeasureNearDetails = new MeasureNearDetailsDetails();
            GeneralTextNoteSettings = new MainTextNoteSettings { TextNoteSettings = new TextNoteGeneralSettings() };
            MeasureDetails = availableViews.Select(view => new MeasureDetails { ViewType = view }).ToList();
        }

        public Guid ID { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// Built-in category id; -1 when the rule selects by GroupId.
        /// </summary>
        public long Category { get; set; }

        public int GroupId { get; set; }

        /// <summary>
        /// The category whose parameters the rule's filters read; -1 for the rule's own category.
        /// </summary>
        public BuiltInCategory FilterParameterCategory { get; set; } = (BuiltInCategory)(-1);

        /// <summary>
        /// Point and face based details (groups 1 and 2), other point based (3) and line based (6)
        /// rules may filter by the parameters of another category than their own.
        /// </summary>
        public bool IsMultiCategoryFiltersAvailable()
        {
            return this.IsFaceOrHostPointBasedDetails() || GroupId == 3 || GroupId == 6;
        }

        public bool IsPointBased { get; set; }

        public CommonMeasureDetails CommonDetails { get; set; }

        public MainTextNoteSettings GeneralTextNoteSettings { get; set; }

        public List<MeasureDetails> MeasureDetails { get; set; }

        public MeasureNearDetailsDetails MeasureNearDetails { get; set; }

        public int DetailsCount => MeasureDetails.Count;

        /// <summary>
        /// Rules saved before text notes had their own settings get the general settings and an
        /// empty note text wherever they are missing.
        /// </summary>
        public void SetupTextNoteSettings()
        {
            if (GeneralTextNoteSettings == null)
                GeneralTextNoteSettings = new MainTextNoteSettings();

            if (GeneralTextNoteSettings.TextNoteSettings == null)
                GeneralTextNoteSettings.TextNoteSettings = new TextNoteGeneralSettings();

            foreach (var details in AllDetails())
            {
                if (details.TextNoteText == null)
                    details.TextNoteText = new TextNoteText();
            }
        }

        /// <summary>
        /// Details saved before tags existed get the tag type of their tab.
        /// </summary>
        public void SetupTagTypes()
        {
            foreach (var tab in MeasureDetails)
            {
                if (tab.TagType == null)
                    tab.TagType = DisplayModel.GetNone();

                foreach (var details in TabDetails(tab))
                {
                    if (details.TagType == null)
                        details.TagType = tab.TagType;
                }
            }

            if (MeasureNearDetails.TagType == null)
                MeasureNearDetails.TagType = DisplayModel.GetNone();

            if (MeasureNearDetails.HorizontalDetails.TagType == null)
                MeasureNearDetails.HorizontalDetails.TagType = MeasureNearDetails.TagType;

            if (MeasureNearDetails.VerticalDetails.TagType == null)
                MeasureNearDetails.VerticalDetails.TagType = MeasureNearDetails.TagType;
        }

        private IEnumerable<MeasurementDetailsBase> AllDetails()
        {
            foreach (var tab in MeasureDetails)
            {
                foreach (var details in TabDetails(tab))
                    yield return details;
            }

            yield return MeasureNearDetails.HorizontalDetails;
            yield return MeasureNearDetails.VerticalDetails;
        }

        private static IEnumerable<MeasurementDetailsBase> TabDetails(MeasureDetails tab)
        {
            yield return tab.HorizontalDetails;
            yield return tab.VerticalDetails;
            yield return tab.LengthDetails;
            yield return tab.DiagonalAcrossDetails;
            yield return tab.TotalDiagonalDetails;
        }
    }
}
