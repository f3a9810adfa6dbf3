// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.UpdaterRegistry, the registered dynamic model updaters and their triggers.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class UpdaterRegistry
    {
        private static readonly Dictionary<UpdaterId, IUpdater> Updaters = new Dictionary<UpdaterId, IUpdater>();
        private static readonly List<(UpdaterId Id, ElementFilter Filter, ChangeType Change)> Triggers = new List<(UpdaterId, ElementFilter, ChangeType)>();

        public static void RegisterUpdater(IUpdater updater) => RegisterUpdater(updater, false);

        /// <summary>
        /// isOptional is stored nowhere here, and this class never calls an updater's Execute;
        /// Revit runs a registered updater when its triggers match changes in a transaction.
        /// </summary>
        public static void RegisterUpdater(IUpdater updater, bool isOptional)
        {
            UpdaterId id = updater.GetUpdaterId();
            if (Updaters.ContainsKey(id))
                throw new Exceptions.ArgumentException("The updater is already registered.");
            Updaters[id] = updater;
        }

        /// <summary>
        /// Every overload taking a Document ignores it in this stub, whereas in Revit it limits the
        /// updater or trigger to that one document.
        /// </summary>
        public static void RegisterUpdater(IUpdater updater, Document document) => RegisterUpdater(updater, false);

        public static void RegisterUpdater(IUpdater updater, Document document, bool isOptional) => RegisterUpdater(updater, isOptional);

        public static void UnregisterUpdater(UpdaterId id)
        {
            if (!Updaters.Remove(id))
                throw new Exceptions.ArgumentException("The updater is not registered.");
            Triggers.RemoveAll(t => t.Id.Equals(id));
        }

        public static void UnregisterUpdater(UpdaterId id, Document document) => UnregisterUpdater(id);

        public static bool IsUpdaterRegistered(UpdaterId id) => Updaters.ContainsKey(id);

        public static bool IsUpdaterRegistered(UpdaterId id, Document document) => IsUpdaterRegistered(id);

        public static void AddTrigger(UpdaterId id, ElementFilter filter, ChangeType change)
        {
            if (!Updaters.ContainsKey(id))
                throw new Exceptions.ArgumentException("The updater is not registered.");
            Triggers.Add((id, filter, change));
        }

        public static void AddTrigger(UpdaterId id, Document document, ElementFilter filter, ChangeType change) => AddTrigger(id, filter, change);

        public static void AddTrigger(UpdaterId id, Document document, ICollection<ElementId> elements, ChangeType change) =>
            AddTrigger(id, new ElementIdSetFilter(elements), change);
    }
}
