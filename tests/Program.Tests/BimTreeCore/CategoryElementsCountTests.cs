/*
 * Tests that a category view model counts its elements in the background and reports the result
 * through PropertyChanged. A fake provider serves elements per category and throws for any other
 * one. CountOnceDone starts the count and blocks until the notification arrives. The test runs
 * without a synchronization context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autodesk.Revit.DB;
using EltaTo.BimCore.Models.BimElement;
using EltaTo.BimCore.Services.ElementProviders;
using EltaTo.BimTreeCore.Models.Categories;
using Program.Tests.BimCore;
using Xunit;

namespace Program.Tests.BimTreeCore
{
    public class CategoryElementsCountTests
    {
        /// <summary>
        /// Throws for any category missing from the dictionary, which drives the failing count for
        /// doors.
        /// </summary>
        private class ElementsByCategory : IIBimElementsByCategoriesProvider
        {
            private readonly Dictionary<BuiltInCategory, IBimElement[]> elements;

            public ElementsByCategory(Dictionary<BuiltInCategory, IBimElement[]> elements)
            {
                this.elements = elements;
            }

            public IEnumerable<IBimElement> Provide(List<BuiltInCategory> categories) =>
                categories.SelectMany(c => elements.TryGetValue(c, out var found) ? found : throw new InvalidOperationException("unknown category"));
        }

        /// <summary>
        /// Subscribes before the first read, because that read starts the count; it then waits up
        /// to ten seconds for the ElementsCount notification and returns the final value.
        /// </summary>
        private static int CountOnceDone(CategoryVM vm)
        {
            using (var done = new ManualResetEventSlim())
            {
                vm.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(CategoryVM.ElementsCount)) done.Set(); };
                // The discarded read only starts the background count.
                _ = vm.ElementsCount;
                Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
                return vm.ElementsCount;
            }
        }

        [Fact]
        public void ACategoryCountsItsElementsInTheBackground()
        {
            var context = SynchronizationContext.Current;
            // With no context the count's continuation runs on a pool thread, so its notification
            // can arrive while this thread is blocked in Wait; the old context is restored in
            // finally.
            SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                CountsOfWallsAndDoors();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
        }

        private static void CountsOfWallsAndDoors()
        {
            var doc = new Document();
            var provider = new ElementsByCategory(new Dictionary<BuiltInCategory, IBimElement[]>
            {
                { BuiltInCategory.OST_Walls, new IBimElement[] { new TestBimElement(new Element(doc)), new TestBimElement(new Element(doc)) } },
            });
            var walls = new CategoryVM { Cat = new Category(BuiltInCategory.OST_Walls, "Walls", CategoryType.Model), ElementsByCategoriesProvider = provider };
            var doors = new CategoryVM { Cat = new Category(BuiltInCategory.OST_Doors, "Doors", CategoryType.Model), ElementsByCategoriesProvider = provider };

            Assert.Equal(2, CountOnceDone(walls));
            Assert.True(walls.CountIsValid);

            // The provider throws for doors, and the count ends at 0 with CountIsValid false.
            Assert.Equal(0, CountOnceDone(doors));
            Assert.False(doors.CountIsValid);
        }
    }
}
