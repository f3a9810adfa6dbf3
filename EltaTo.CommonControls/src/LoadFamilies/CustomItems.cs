/*
 * Holds browse-capable items plus a display caption that defaults to the localized string for
 * globalCaptionCompanyCatalogName.
 */
using System.Collections.Generic;
using Ac.Mui;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.CommonControls.LoadFamilies
{
    public class CustomItems
    {
        public string DisplayColumnCaption { get; set; } = Localization.GetString("globalCaptionCompanyCatalogName");
        public List<MultiSelectItemWithBrowseCommandModel> Items { get; set; } = new List<MultiSelectItemWithBrowseCommandModel>();
    }
}
