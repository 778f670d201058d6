/*
 * Checks MapHighlightedList, an id-keyed list that sets IsHighlighted on items it takes in and
 * clears it on items it drops, and raises OnCollectionChanged once per operation. Marker supplies
 * a nullable long id and the highlight flag. BeginUpdate and EndUpdate group changes so that one
 * event, or none, is raised for the batch.
 */
using System.Linq;
using Xunit;

namespace RaldaNo.TelreVio.Tests
{
    public class MapHighlightedListTests
    {
        private class Marker : IIdCode, IMapHighlightable
        {
            public Marker(long? id) { Id = id; }

            public long? Id { get; }

            public bool IsHighlighted { get; set; }
        }

        [Fact]
        public void List_HighlightsWhatItHoldsAndReportsChanges()
        {
            var list = new MapHighlightedList<Marker>();
            var changes = 0;
            list.OnCollectionChanged += () => changes++;
            var markers = Enumerable.Range(1, 6).Select(id => new Marker(id)).ToArray();

            list.Add(markers[0]);
            list.Insert(0, markers[1]);
            // The order is now 2, then 3 to 6 inserted at index 1, then 1; each of the three calls
            // raises one event, the range insert included.
            list.InsertRange(1, markers.Skip(2));
            Assert.All(markers, m => Assert.True(m.IsHighlighted));
            Assert.Equal("~2~3~4~5~6~1~", list.GetDelimitedIdList());
            Assert.Equal(3, changes);

            Assert.True(list.Remove(markers[0]));
            Assert.True(list.RemoveAt(0));
            // Remove, RemoveAt and RemoveRange leave 5 and 6 and clear the flags of 1 to 4;
            // together with Clear that is four more events, 7 in all.
            list.RemoveRange(0, 2);
            Assert.False(markers[0].IsHighlighted);
            Assert.False(markers[1].IsHighlighted);
            Assert.False(markers[3].IsHighlighted);
            Assert.Equal("~5~6~", list.GetDelimitedIdList());

            list.Clear();
            Assert.All(markers, m => Assert.False(m.IsHighlighted));
            Assert.Equal(7, changes);
            Assert.Equal("MapHighlightedList<RaldaNo.TelreVio.Tests.MapHighlightedListTests+Marker> - 0 items.", list.ToString());
        }

        [Fact]
        public void Replace_MovesTheHighlightAndReKeys()
        {
            var list = new MapHighlightedList<Marker>();
            var old = new Marker(1);
            list.Add(old);
            list.Add(new Marker(2));

            var other = new Marker(3);
            // Setting by index moves the highlight and re-keys the lookup, so id 1 is no longer
            // found.
            list[0] = other;
            Assert.False(old.IsHighlighted);
            Assert.True(other.IsHighlighted);
            Assert.False(list.ContainsKey(1));
            Assert.Same(other, list.GetById(3));

            // Id 2 already sits at index 1, so putting it at index 0 is a duplicate.
            Assert.Throws<DublicateIdEx<long>>(() => list[0] = new Marker(2));
            Assert.Throws<NullIdEx>(() => list[0] = new Marker(null));
            Assert.Throws<NullValueEx>(() => list[0] = null);

            var newTwo = new Marker(2);
            var oldTwo = list.GetById(2);
            Assert.True(list.ReplaceById(newTwo));
            Assert.False(oldTwo.IsHighlighted);
            Assert.True(newTwo.IsHighlighted);
            Assert.Same(newTwo, list[1]);
            // An unknown id gives false, as does Add with an id already held.
            Assert.False(list.ReplaceById(new Marker(9)));
            Assert.False(list.Add(new Marker(2)));
        }

        [Fact]
        public void BeginUpdate_HoldsEventsUntilEndUpdate()
        {
            var list = new MapHighlightedList<Marker>();
            var changes = 0;
            list.OnCollectionChanged += () => changes++;

            list.BeginUpdate();
            list.Add(new Marker(1));
            list.Add(new Marker(2));
            // EndUpdate(false) drops the held event, while EndUpdate(true) raises one for the
            // whole batch.
            list.EndUpdate(false);
            Assert.Equal(0, changes);

            list.BeginUpdate();
            list.RemoveAt(0);
            list.EndUpdate(true);
            Assert.Equal(1, changes);
            Assert.Single(list);
        }
    }
}
