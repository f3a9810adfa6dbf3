namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    /// <summary>
    /// Which elements a detail cuts where it meets a connected element.
    /// </summary>
    public enum CutConnectedElementWithDetailType
    {
        FromDetail,
        FromConnectedElement,
        HostOfConnectedElement,
        CutWallFloorRoof,
        AllElementsCutInDetail,
        ComponentsOfDetailFromDetailLocation,
        ElementsFromConnectedElementLocation,
        ElementsRoundConnectedElementLocation
    }
}
