using System;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.DynamicUpdate
{
    /// <summary>
    /// Keeps the copies of an assembly in step with the main one (the instance of the type that
    /// owns the views): when assembly instances are added or changed, each copy takes the main
    /// assembly's configuration and instance configuration, so the views made from the main one
    /// stand for all of its type.
    /// </summary>
    public class SmartAssembliesModifiedUpdater : IUpdater
    {
        private static readonly Guid UpdaterGuid = new Guid("5B0E3C61-2F7A-4E49-9C51-7A1D2C6E4B10");

        private readonly UpdaterId _updaterId;

        public SmartAssembliesModifiedUpdater(AddInId addInId) : this(addInId, UpdaterGuid)
        {
        }

        protected SmartAssembliesModifiedUpdater(AddInId addInId, Guid updaterGuid)
        {
            _updaterId = new UpdaterId(addInId, updaterGuid);
        }

        public static void RegisterUpdater(AddInId addInId)
        {
            Register(new SmartAssembliesModifiedUpdater(addInId));
        }

        public static void UnregisterUpdater(AddInId addInId)
        {
            Unregister(new SmartAssembliesModifiedUpdater(addInId));
        }

        /// <summary>
        /// Registers the updater once, triggered by any change of an assembly instance.
        /// </summary>
        protected static void Register(IUpdater updater)
        {
            if (UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
                return;
            UpdaterRegistry.RegisterUpdater(updater, true);
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), new ElementClassFilter(typeof(AssemblyInstance)), Element.GetChangeTypeAny());
        }

        protected static void Unregister(IUpdater updater)
        {
            if (UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
                UpdaterRegistry.UnregisterUpdater(updater.GetUpdaterId());
        }

        public void Execute(UpdaterData data)
        {
            var doc = data.GetDocument();
            var changed = data.GetAddedElementIds().Concat(data.GetModifiedElementIds())
                .Select(doc.GetElement).OfType<AssemblyInstance>().ToList();

            foreach (var sameType in changed.GroupBy(x => x.AssemblyTypeName))
            {
                var main = FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews(
                    FramingAssemblyManagerUtils.GetAllAssemblyInstancesOfSameType(sameType.First()));
                if (main == null)
                    continue;

                var info = AssemblyInfo.Get(main);
                var instanceConfig = AssemblyInfo.GetInstanceConfiguration(main);
                foreach (var copy in sameType.Where(x => x.Id != main.Id))
                {
                    info?.Persist(copy);
                    if (instanceConfig != null)
                        AssemblyInfo.PersistAsInstance(copy, instanceConfig);
                }
            }
        }

        public string GetAdditionalInformation()
        {
            return "Copies of an assembly take the configuration of the main assembly of their type.";
        }

        public ChangePriority GetChangePriority()
        {
            return ChangePriority.FreeStandingComponents;
        }

        public UpdaterId GetUpdaterId()
        {
            return _updaterId;
        }

        public virtual string GetUpdaterName()
        {
            return "Smart assemblies: main assembly and copies";
        }
    }
}
