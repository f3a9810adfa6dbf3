/*
 * Holds a list of stud types, each paired with a selected flag, and builds two preset lists: one
 * for studs and one for plates. Every entry in both presets starts unselected.
 * DetailOnVerticalConfig keeps one instance of each kind, and each factory call builds a new list,
 * so instances share no entries.
 */
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.Library;
using RevitStudType = EltaTo.Revit.FramingExtensions4D.Classes.Mark.StudType;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public class StudTypesSelectItemModel
    {
        /// <summary>
        /// List order matters: the migration in DetailOnVerticalConfig puts its replacement entries
        /// at the front.
        /// </summary>
        public List<SelectItemModel<RevitStudType>> SelectedStudTypes { get; set; }

        /// <summary>
        /// Ten entries, beginning with the two wall segment stud types that replaced the old
        /// WallEndStud entry.
        /// </summary>
        public static StudTypesSelectItemModel GetStudTypes()
        {
            return new StudTypesSelectItemModel
            {
                SelectedStudTypes = new List<SelectItemModel<RevitStudType>>
                {
                    new SelectItemModel<RevitStudType>(RevitStudType.WallStartSegmentStud, false),
                    new SelectItemModel<RevitStudType>(RevitStudType.WallEndSegmentStud, false),
                    new SelectItemModel<RevitStudType>(RevitStudType.VerticalStud, false),
                    new SelectItemModel<RevitStudType>(RevitStudType.KingStud, false),
                    new SelectItemModel<RevitStudType>(RevitStudType.TrimmerStud, false),
                    new SelectItemModel<RevitStudType>(RevitStudType.TopTrimmerStud, false),
                    new SelectItemModel<RevitStudType>(RevitStudType.BottomTrimmerStud, false),
                    new SelectItemModel<RevitStudType>(RevitStudType.TopCrippleStud, false),
                    new SelectItemModel<RevitStudType>(RevitStudType.BottomCripleStud, false),
                    new SelectItemModel<RevitStudType>(RevitStudType.RidgeStud, false),
                },
            };
        }

        /// <summary>
        /// Eight entries covering top and bottom plates, cover, pad, nogging, headers and sill, all
        /// stored with the same stud-type enum as the stud list.
        /// </summary>
        public static StudTypesSelectItemModel GetPlateTypes()
        {
            return new StudTypesSelectItemModel
            {
                SelectedStudTypes = new List<SelectItemModel<RevitStudType>>
                {
                    new SelectItemModel<RevitStudType>(RevitStudType.TopStud, false),
                    new SelectItemModel<RevitStudType>(RevitStudType.BottomStud, false),
                    new SelectItemModel<RevitStudType>(RevitStudType.TopCover, false),
                    new SelectItemModel<RevitStudType>(RevitStudType.BottomPad, false),
                    new SelectItemModel<RevitStudType>(RevitStudType.NoggingStud, false),
                    new SelectItemModel<RevitStudType>(RevitStudType.TopSupportHeaderStud, false),
                    new SelectItemModel<RevitStudType>(RevitStudType.HeaderStud, false),
                    new SelectItemModel<RevitStudType>(RevitStudType.SillStud, false),
                },
            };
        }
    }
}
