/*
 * Prism pub/sub event carrying a CustomConnectionBaseBase payload, with no members of its own.
 */
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model.Database
{
    public class JoinDatabaseConfigurationChanged : PubSubEvent<CustomConnectionBaseBase> { }
}
