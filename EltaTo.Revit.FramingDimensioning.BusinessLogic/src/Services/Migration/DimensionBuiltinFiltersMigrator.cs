/*
 * Rewrites old filter and text note parameter identifiers in a MeasureConfiguration into their
 * newer composite form, using a fixed lookup table. Migrate visits every non-null rule. It changes
 * the FilterByGuid of host filter entries and the text note parameter Id of the horizontal,
 * vertical and length details in each measure detail. Ids not found in the table are left
 * unchanged.
 */
using System;
using System.Collections.Generic;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Services.Migration
{
    public class DimensionBuiltinFiltersMigrator
    {
        /// <summary>
        /// Most keys are bare numeric ids that map to composite strings ending in the same number;
        /// the last entry maps one composite string to another. No value is also a key, so running
        /// Migrate a second time changes nothing.
        /// </summary>
        private static readonly Dictionary<string, string> _migrations = new Dictionary<string, string>
        {
            {"-1002500", "UNIFORMAT_CODE-Type--1--1002500"},
            {"-1002501", "UNIFORMAT_DESCRIPTION-Type--1--1002501"},
            {"-1010103", "ALL_MODEL_DESCRIPTION-Type--1--1010103"},
            {"-1140422", "KEYNOTE_PARAM-Type--1--1140422"},
            {"-1010109", "ALL_MODEL_MODEL-Type--1--1010109"},
            {"-1010105", "ALL_MODEL_TYPE_COMMENTS-Type--1--1010105"},
            {"-1001405","WINDOW_TYPE_ID-Type--1--1001405"},
            {"-1001205", "DOOR_COST-Type--1--1001205" },
            {"-1010108", "ALL_MODEL_MANUFACTURER-Type--1--1010108"},
            {"-1010104", "ALL_MODEL_URL-Type--1--1010104"},
            {"-1001127", "DPART_MATERIAL_ID_PARAM-Instance--1--1001127"},
            {"ALL_MODEL_FAMILY_NAME-Type--1--1002002", "SYMBOL_FAMILY_NAME_PARAM-Type--1--1002002"}
        };

        public static void Migrate(MeasureConfiguration configuration)
        {
            // The empty catch means any exception, such as a null FilterByGuid passed to
            // ContainsKey or a null detail object, stops the pass silently and keeps the
            // replacements already made.
            try
            {
                foreach (var rule in configuration.Rules)
                {
                    if (rule == null)
                        continue;

                    if (rule.CommonDetails?.HostFilter != null)
                    {
                        foreach (var filter in rule.CommonDetails.HostFilter.Filters)
                        {
                            if (filter != null && _migrations.ContainsKey(filter.FilterByGuid))
                            {
                                filter.FilterByGuid = _migrations[filter.FilterByGuid];
                            }
                        }
                    }

                    // Only these three details are migrated; the diagonal details are not touched.
                    foreach (var measureDetail in rule.MeasureDetails)
                    {
                        if (measureDetail.HorizontalDetails.TextNoteText.Parameter !=  null && _migrations.ContainsKey(measureDetail.HorizontalDetails.TextNoteText.Parameter.Id))
                        {
                            measureDetail.HorizontalDetails.TextNoteText.Parameter.Id = _migrations[measureDetail.HorizontalDetails.TextNoteText.Parameter.Id];
                        }

                        if (measureDetail.VerticalDetails.TextNoteText.Parameter != null && _migrations.ContainsKey(measureDetail.VerticalDetails.TextNoteText.Parameter.Id))
                        {
                            measureDetail.VerticalDetails.TextNoteText.Parameter.Id = _migrations[measureDetail.VerticalDetails.TextNoteText.Parameter.Id];
                        }

                        if (measureDetail.LengthDetails.TextNoteText.Parameter != null && _migrations.ContainsKey(measureDetail.LengthDetails.TextNoteText.Parameter.Id))
                        {
                            measureDetail.LengthDetails.TextNoteText.Parameter.Id = _migrations[measureDetail.LengthDetails.TextNoteText.Parameter.Id];
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
