/*
 * Keeps a list of detail configurations for the additional tabs and ensures it holds at least six
 * entries. InitAdditionalTabs creates the list when it is null, or pads a shorter list up to six.
 * Each entry it adds gets a type info built from the given vertical-holes info. Entries already
 * present are never replaced or trimmed.
 */
using System;
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;


namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public class AdditionalDetails
    {
        public List<DetailOnVerticalConfig> AdditionalTabs { get; set; }

        public AdditionalDetails()
        {
        }

        /// <summary>
        /// Existing entries keep their TypeInfo, and only appended entries are typed from
        /// detailsOnStud. Example: a deserialized list with 4 entries gains 2 new ones and ends at
        /// 6, while a list of 8 stays at 8. Any exception is swallowed, so the list may be left
        /// only partly padded.
        /// </summary>
        public void InitAdditionalTabs(EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects.VerticalHolesInfo detailsOnStud)
        {
            try
            {
                if (AdditionalTabs == null)
                {
                    AdditionalTabs = new List<DetailOnVerticalConfig>(6)
                    {
                        new DetailOnVerticalConfig() {TypeInfo = new CommonTypeInfoBase(detailsOnStud), },
                        new DetailOnVerticalConfig() {TypeInfo = new CommonTypeInfoBase(detailsOnStud), },
                        new DetailOnVerticalConfig() {TypeInfo = new CommonTypeInfoBase(detailsOnStud), },
                        new DetailOnVerticalConfig() {TypeInfo = new CommonTypeInfoBase(detailsOnStud), },
                        new DetailOnVerticalConfig() {TypeInfo = new CommonTypeInfoBase(detailsOnStud), },
                        new DetailOnVerticalConfig() {TypeInfo = new CommonTypeInfoBase(detailsOnStud), },
                    };
                }
                else
                {
                    if (AdditionalTabs.Count < 6)
                    {
                        while (AdditionalTabs.Count < 6)
                        {
                            AdditionalTabs.Add(new DetailOnVerticalConfig(){TypeInfo = new CommonTypeInfoBase(detailsOnStud)});
                        }
                    }
                }
            }
            catch
            {
                //ignored
            }
        }
    }
}
