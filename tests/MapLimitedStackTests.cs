/*
 * Checks MapLimitedStack, a stack that drops its oldest entry once a push would pass its limit.
 * Enumeration runs from oldest to newest, Pop and Peek take the newest, and both throw
 * IndexOutOfRangeException when the stack is empty.
 */
using System;
using System.Linq;
using Xunit;

namespace RaldaNo.TelreVio.Tests
{
    public class MapLimitedStackTests
    {
        [Fact]
        public void Push_PastTheLimitDropsTheOldest()
        {
            var stack = new MapLimitedStack(3);
            foreach (var step in new[] { "a", "b", "c", "d" })
                stack.Push(step);

            Assert.Equal(3, stack.Count);
            Assert.Equal(new object[] { "b", "c", "d" }, stack.Cast<object>());
            Assert.Equal("d", stack.Peek());
            Assert.Equal("d", stack.Pop());
            Assert.Equal("c", stack.Pop());
            Assert.Equal(1, stack.Count);

            stack.Clear();
            Assert.Equal(0, stack.Count);
            Assert.Empty(stack.Cast<object>());

            // Built from an array, the last element is on top and the array length acts as the
            // limit, so pushing c drops a.
            var copied = new MapLimitedStack(new[] { "a", "b" });
            Assert.Equal("b", copied.Peek());
            copied.Push("c");
            Assert.Equal(new object[] { "b", "c" }, copied.Cast<object>());

            // An empty array does not act as a zero limit, and the pushed item is kept.
            var fromEmpty = new MapLimitedStack(new string[0]);
            fromEmpty.Push("a");
            Assert.Equal(1, fromEmpty.Count);
        }

        [Fact]
        public void EmptyStack_ThrowsAndAZeroLimitKeepsNothing()
        {
            // A limit of 0 discards every push.
            var stack = new MapLimitedStack(0);
            stack.Push("a");

            Assert.Equal(0, stack.Count);
            Assert.Throws<IndexOutOfRangeException>(() => stack.Pop());
            Assert.Throws<IndexOutOfRangeException>(() => stack.Peek());

            // Without a limit both pushes are kept.
            var unlimited = new MapLimitedStack();
            unlimited.Push(1);
            unlimited.Push(2);
            Assert.Equal(2, unlimited.Pop());
            Assert.Equal(1, unlimited.Pop());
            Assert.Throws<IndexOutOfRangeException>(() => unlimited.Pop());
        }
    }
}
