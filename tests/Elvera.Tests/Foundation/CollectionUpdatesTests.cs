using System.Linq;
using Elvera.Utils.CollectionUpdateTracking;
using Xunit;

namespace Elvera.Tests.Foundation
{
    public class CollectionUpdatesTests
    {
        [Fact]
        public void BuilderFoldsChangesPerKey()
        {
            var builder = new CollectionUpdatesBuilder<int>();
            builder.Add("a", 1);
            builder.Update("a", 2);
            builder.Update("b", 3);
            builder.Remove("b");
            builder.Add("b", 4);
            builder.Update("c", 5);
            builder.Remove("d");
            var updates = builder.Build();

            // An update of an added key stays an add; a key removed and added again is an update.
            Assert.Equal(2, updates.Added["a"]);
            Assert.Equal(new[] { ("b", 4), ("c", 5) }, updates.Updated.OrderBy(p => p.Key).Select(p => (p.Key, p.Value)));
            Assert.Equal(new[] { "d" }, updates.Removed);
            Assert.Equal(4, updates.Count);
            Assert.True(builder.Build().IsEmpty);

            // Merging replays adds, then updates, then removals: a removal in the merged batch wins.
            builder.Add("x", 1);
            builder.Merge(CollectionUpdates.ForRemoving<int>("x"));
            var merged = builder.Build();
            Assert.Empty(merged.Added);
            Assert.Equal(new[] { "x" }, merged.Removed);
        }

        [Fact]
        public void PartitionWhereAndTransformKeepRemovals()
        {
            var updates = CollectionUpdates.ForAdding(new[] { 1, 2, 3, 4 }, v => v.ToString());
            updates.Removed.Add("9");

            var (even, odd) = updates.Partition(v => v % 2 == 0);
            Assert.Equal(new[] { 2, 4 }, even.Added.Values.OrderBy(v => v));
            Assert.Equal(new[] { 1, 3 }, odd.Added.Values.OrderBy(v => v));
            Assert.Equal(new[] { "9" }, odd.Removed);
            Assert.Equal(new[] { 3, 4 }, updates.Where(v => v > 2).Added.Values.OrderBy(v => v));
            Assert.Equal("4", updates.Transform(v => v.ToString()).Added["4"]);
        }
    }
}
