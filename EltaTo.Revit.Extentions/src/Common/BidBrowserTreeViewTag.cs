/*
 * Defines two enums with explicit values: the data source type (Undefined or DataSet) and node
 * command types, with Other set far apart at 999.
 */
using EltaTo.ElementExtentions.StorageClasses;
using EltaTo.Revit.Extentions.Common.Controls;

namespace EltaTo.Revit.Extentions.Common
{
    public enum DataSourceDataType
    {
        Undefined = 0,
        DataSet = 1
    }
    public enum TreeViewNodeCommandType
    {
        Filter = 1,
        GetChildChild = 2,
        GetChildFields = 3,
        GetChildRoomNumbers = 4,
        ShowChildFieldsData = 5,
        NodeDataObject = 6,
        DataSource = 10,
        Other = 999
    }
}
