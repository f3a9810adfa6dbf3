/*
 * Numbering starts at one, so the default enum value of zero matches no member.
 */
namespace EltaTo.Revit.InsertExtensions.Model.Connection;

public enum ElementConnectionType
{
    Standard = 1,
    ByHost = 2
}
