/*
 * Checks MapIndexedList, a list of IMapIndexable items kept together with an id lookup, through
 * adding, inserting, moving, replacing, removing and the non-generic IList view. The methods that
 * return bool report a refused duplicate or a failed removal with false, while the ICollection,
 * IList and indexer forms throw. An id of 0 counts as missing. An id changed while its item is in
 * the list leaves the lookup out of step until RepairIndex or RepairIndexSecure is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

namespace RaldaNo.TelreVio.Tests
{
    public class MapIndexedListTests
    {
        private class Item : IMapIndexable<int>
        {
            public Item(int id) { ObjId = id; }

            public int ObjId { get; set; }
        }

        private static MapIndexedList<Item, int> ListOf(params int[] ids)
        {
            var list = new MapIndexedList<Item, int>();
            list.AddRange(ids.Select(id => new Item(id)));
            return list;
        }

        [Fact]
        public void List_KeepsItemsInOrderAndFindsThemById()
        {
            var list = ListOf(3, 1, 2);
            var extra = new Item(4);

            Assert.True(list.Insert(1, extra));
            // GetDelimitedIdList wraps every id in tildes and gives an empty string for an empty
            // list.
            Assert.Equal("~3~4~1~2~", list.GetDelimitedIdList());
            Assert.Same(extra, list.GetById(4));
            Assert.Equal(1, list.GetIdxById(4));
            Assert.Same(extra, list[1]);
            // FindIndex returns the first match, id 1 at index 2; FindAll keeps list order.
            Assert.Equal(2, list.FindIndex(i => i.ObjId < 2));
            Assert.Equal(new[] { 3, 4 }, list.FindAll(i => i.ObjId > 2).Select(i => i.ObjId));

            Assert.True(list.MoveUp(extra));
            Assert.True(list.MoveDown(0));
            // From 3,4,1,2: MoveUp(extra) gives 4,3,1,2, MoveDown(0) gives 3,4,1,2, and
            // MoveToPosition(3, -1) brings id 2 to the front.
            Assert.True(list.MoveToPosition(3, -1));
            Assert.Equal("~2~3~4~1~", list.GetDelimitedIdList());

            list.Sort((a, b) => a.ObjId.CompareTo(b.ObjId));
            Assert.Equal("~1~2~3~4~", list.GetDelimitedIdList());

            // RemoveById(2), Remove(extra) and RemoveAt(0) take 1,2,3,4 down to 3.
            Assert.True(list.RemoveById(2));
            Assert.True(list.Remove(extra));
            Assert.True(list.RemoveAt(0));
            Assert.Equal("~3~", list.GetDelimitedIdList());
            Assert.Null(list.GetById(4));
            list.Clear();
            Assert.Equal(string.Empty, list.GetDelimitedIdList());
        }

        [Fact]
        public void AddAndInsert_RejectDuplicateNullAndMissingIds()
        {
            var list = ListOf(1);
            var collection = (ICollection<Item>)list;

            Assert.False(list.Add(new Item(1)));
            Assert.False(list.Insert(0, new Item(1)));
            // The void interface forms cannot return false, so a duplicate throws instead.
            Assert.Throws<DublicateIdEx<int>>(() => collection.Add(new Item(1)));
            Assert.Throws<DublicateIdEx<int>>(() => ((IList<Item>)list).Insert(0, new Item(1)));
            Assert.Throws<NullValueEx>(() => list.Add(null));
            // Id 0 is refused as a missing id, even by AddOrReplace.
            Assert.Throws<NullIdEx>(() => list.Add(new Item(0)));
            Assert.Throws<NullIdEx>(() => list.AddOrReplace(new Item(0)));
            Assert.Throws<NullValueEx>(() => collection.Add(null));
            Assert.Single(list);
        }

        [Fact]
        public void Replace_ReKeysTheIdDictionary()
        {
            var list = ListOf(1, 2);
            var first = list[0];

            list[0] = new Item(5);
            Assert.Null(list.GetById(1));
            Assert.Equal(0, list.GetIdxById(5));
            Assert.Throws<DublicateIdEx<int>>(() => list[0] = new Item(2));
            Assert.Throws<NullIdEx>(() => list[0] = new Item(0));
            Assert.Throws<NullValueEx>(() => list[0] = null);

            var newTwo = new Item(2);
            Assert.True(list.ReplaceById(newTwo));
            Assert.Same(newTwo, list.GetById(2));
            // Id 1 left the list when slot 0 was overwritten, so replacing by that id fails.
            Assert.False(list.ReplaceById(first));
            // Replace finds newTwo itself and puts first in its place, which brings id 1 back and
            // drops id 2.
            Assert.True(list.Replace(newTwo, first));
            Assert.Same(first, list.GetById(1));
            Assert.False(list.ContainsKey(2));

            var newFive = new Item(5);
            // An id already held is replaced in place and a new one is appended, so 5,1 becomes
            // 5,1,6.
            Assert.True(list.AddOrReplace(newFive));
            Assert.True(list.AddOrReplace(new Item(6)));
            Assert.Same(newFive, list[0]);
            Assert.Equal("~5~1~6~", list.GetDelimitedIdList());
        }

        [Fact]
        public void InsertRangeAndMoveUp_MoveItemsThatAreAlreadyThere()
        {
            var list = ListOf(1, 2, 3, 4);
            var three = list.GetById(3);

            // Item 3 is already held, so it moves to index 0 rather than being added twice:
            // 1,2,3,4 becomes 3,7,1,2,4.
            list.InsertRange(0, new[] { three, new Item(7) });
            Assert.Equal("~3~7~1~2~4~", list.GetDelimitedIdList());

            // Each given item moves up one place in turn: 2 passes 1, then 4 passes 1.
            list.MoveUp(new[] { list.GetById(2), list.GetById(4) });
            Assert.Equal("~3~7~2~4~1~", list.GetDelimitedIdList());

            Assert.Equal(2, list.RemoveAll(i => i.ObjId > 3));
            Assert.True(list.RemoveRange(0, 2));
            // A range running past the end is refused and leaves the list unchanged.
            Assert.False(list.RemoveRange(1, 5));
            Assert.Equal("~1~", list.GetDelimitedIdList());
        }

        [Fact]
        public void IndexRepair_AndRemoval_ReportAChangedId()
        {
            var list = ListOf(1, 2);
            // Both items now report id 1 while the lookup still holds ids 1 and 2.
            list[1].ObjId = 1;

            // RepairIndexSecure throws on the duplicate id; RepairIndex does not.
            Assert.Throws<AmbiguousMatchException>(() => list.RepairIndexSecure());

            list.RepairIndex();
            list[1].ObjId = 3;
            // With the id changed after the repair, removing that item fails: the IList form
            // throws and the bool form returns false.
            Assert.Throws<CanNotRemoveEx<Item, int>>(() => ((IList<Item>)list).RemoveAt(1));
            Assert.False(list.RemoveAt(1));
            Assert.Equal(2, list.Count);
        }

        [Fact]
        public void NonGenericIList_ChecksTheItemType()
        {
            IList list = ListOf(1);

            Assert.Equal(1, list.Add(new Item(2)));
            // A duplicate gives -1 instead of an index.
            Assert.Equal(-1, list.Add(new Item(2)));
            // Values that are not Item throw on Add and Insert, but Contains and IndexOf just
            // answer false and -1.
            Assert.Throws<WrongValueTypeArgEx>(() => list.Add("text"));
            Assert.Throws<WrongValueTypeArgEx>(() => list.Insert(0, 5));
            Assert.False(list.Contains("text"));
            Assert.Equal(-1, list.IndexOf("text"));
            list.Remove(list[0]);
            Assert.Single(list);
            Assert.Equal(2, ((Item)list[0]).ObjId);
        }
    }
}
