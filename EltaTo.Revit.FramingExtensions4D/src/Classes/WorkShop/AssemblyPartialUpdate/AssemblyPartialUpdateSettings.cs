using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate
{
    /// <summary>
    /// Holds the choices made for one assembly configuration. The Should* methods answer false
    /// unless the category flag is set and the view or sheet name is in the chosen list.
    /// </summary>
    public class AssemblyPartialUpdateSettings
    {
        public DefaultWorkShopmanager AssemblyConfiguration { get; set; }
        public bool ShouldUpdateDimensions { get; set; }
        public bool ShouldUpdateTags { get; set; }
        public bool ShouldUpdateViewsPositions { get; set; }
        public bool ShouldUpdateSchedulesPositions { get; set; }
        /// <summary>
        /// ShouldUpdateCropRegions is never assigned by the collector, so it stays false unless set
        /// elsewhere.
        /// </summary>
        public bool ShouldUpdateCropRegions { get; set; }
        public bool ShouldUpdateLegendsPositions { get; set; }
        public bool ShouldUpdateTextNotesPositions { get; set; }
        public bool ShouldUpdateDetailLinesPositions { get; set; }
        public bool ShouldUpdateGenericAnnotationsPositions { get; set; }
        public bool ShouldUpdateTitleBlocksPositions { get; set; }



        public List<string> AssemblyViewsToUpdate { get; set; } = new List<string>();
        public List<string> AssemblySheetsToUpdate { get; set; } = new List<string>();
        /// <summary>
        /// Determine if a view is assembly view that should be dimensioned
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        public bool ShouldDimensionView(View view)
        {
            // A view is dimensioned only when dimensions are enabled and its configured view name
            // was checked. Either condition failing gives false.
            var shouldDimension = true;
            if (this.ShouldUpdateDimensions)
            {
                // The lookup uses the configured view name rather than the Revit view name,
                // because AssemblyViewsToUpdate holds the names shown in the dialog.
                var iViewConfigItem = this.AssemblyConfiguration.ViewsConfig.GetIViewParameters(view);
                if (!this.AssemblyViewsToUpdate.Contains(iViewConfigItem.ViewName))
                {
                    shouldDimension = false;
                }
            }
            else
            {
                shouldDimension = false;  
            }

            return shouldDimension;
        }

        /// <summary>
        /// Determine if a view is assembly view that should be tagged
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        public bool ShouldTagView(View view)
        {
            // This follows the same rule as ShouldDimensionView but is gated by ShouldUpdateTags.
            var shouldTag = true;
            if (this.ShouldUpdateTags)
            {
                var iViewConfigItem = this.AssemblyConfiguration.ViewsConfig.GetIViewParameters(view);
                if (!this.AssemblyViewsToUpdate.Contains(iViewConfigItem.ViewName))
                {
                    shouldTag = false;
                }
            }
            else
            {
                shouldTag = false;
            }

            return shouldTag;
        }

        /// <summary>
        /// Determine if a view element position should be changed on this sheet
        /// </summary>
        /// <param name="sheet"></param>
        /// <returns></returns>
        public bool ShouldChangeViewsPositionsOnSheet(Element sheet)
        {
            return ShouldChangeOnSheet(this.ShouldUpdateViewsPositions, sheet);
        }

        /// <summary>
        /// Determine if a schedule position should be changed on sheet
        /// </summary>
        /// <param name="sheet"></param>
        /// <returns></returns>
        public bool ShouldChangeSchedulesPositionsOnSheet(Element sheet)
        {
            return ShouldChangeOnSheet(this.ShouldUpdateSchedulesPositions, sheet);
        }

        /// <summary>
        /// Determine if crop regions should be changed on sheet
        /// </summary>
        /// <param name="sheet"></param>
        /// <returns></returns>
        public bool ShouldChangeCropRegionsOnSheet(Element sheet)
        {
            return ShouldChangeOnSheet(this.ShouldUpdateCropRegions, sheet);
        }

        /// <summary>
        /// Determine if a sheet legend position should be changed
        /// </summary>
        /// <param name="sheet"></param>
        /// <returns></returns>
        public bool ShouldChangeLegendsPositionsOnSheet(Element sheet)
        {
            return ShouldChangeOnSheet(this.ShouldUpdateLegendsPositions, sheet);
        }

        /// <summary>
        /// Determine if a sheet text note position should be changed
        /// </summary>
        /// <param name="sheet"></param>
        /// <returns></returns>
        public bool ShouldChangeTextNotesPositionsOnSheet(Element sheet)
        {
            return ShouldChangeOnSheet(this.ShouldUpdateTextNotesPositions, sheet);
        }

        /// <summary>
        /// Determine if a sheet detail lines position should be changed
        /// </summary>
        /// <param name="sheet"></param>
        /// <returns></returns>
        public bool ShouldChangeDetailLinesPositionsOnSheet(Element sheet)
        {
            return ShouldChangeOnSheet(this.ShouldUpdateDetailLinesPositions, sheet);
        }

        /// <summary>
        /// Determine if sheet generic annotations position should be changed
        /// </summary>
        /// <param name="sheet"></param>
        /// <returns></returns>
        public bool ShouldChangeGenericAnnotationsPositionsOnSheet(Element sheet)
        {
            return ShouldChangeOnSheet(this.ShouldUpdateGenericAnnotationsPositions, sheet);
        }

        /// <summary>
        /// Determine if Sheet title blocks position should be changed
        /// </summary>
        /// <param name="sheet"></param>
        /// <returns></returns>
        public bool ShouldChangeTitleBlocksPositionsOnSheet(Element sheet)
        {
            return ShouldChangeOnSheet(this.ShouldUpdateTitleBlocksPositions, sheet);
        }

        /// <summary>
        /// Determine if element position should be changed on this sheet
        /// </summary>
        /// <param name="shouldUpdate"></param>
        /// <param name="sheet"></param>
        /// <returns></returns>
        private bool ShouldChangeOnSheet(bool shouldUpdate, Element sheet)
        {
            var shouldChange = true;
            if (shouldUpdate)
            {
                if (!this.AssemblySheetsToUpdate.Contains(sheet.Name))
                {
                    shouldChange = false;
                }   
            }
            else
            {
                shouldChange = false;
            }

            return shouldChange;
        }
    }
}
