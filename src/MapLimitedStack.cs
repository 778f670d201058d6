using System;
using System.Collections;
using System.Diagnostics;

namespace RaldaNo.TelreVio
{
	/// <summary>
	/// Локальный класс, представляющий стек с ограниченной емкостью выполнения операций типа Undo/Redo
	/// </summary>
#if NETSTANDARD
	[DebuggerDisplay("MapLimitedStack - {Count} items")]
#endif
	public class MapLimitedStack : IEnumerable
	{
		private class StackElem
		{
			public StackElem Next { get; set; }
			public object Obj { get; set; }
			public StackElem Prev { get; set; }

			public StackElem(object obj)
			{
				Obj = obj;
			}
		}

		private class StackEnumerator : IEnumerator
		{
			private readonly StackElem m_First;
			private StackElem m_Current;

			public object Current
			{
				get
				{
					if (m_Current == null) throw new IndexOutOfRangeException();

					return m_Current.Obj;
				}
			}

			public StackEnumerator(StackElem first)
			{
				m_First = first;
			}

			public void Reset()
			{
				m_Current = null;
			}

			public bool MoveNext()
			{
				StackElem NextElem = (m_Current == null) ? m_First : m_Current.Next;

				if (NextElem != null)
				{
					m_Current = NextElem;
					return true;
				}
				else
				{
					m_Current = null;
					return false;
				}
			}
		}

		public int Count { get; private set; }

		public int Limit { get; set; }

		public MapLimitedStack()
		{
			Limit = -1;
			Count = 0;
		}

		public MapLimitedStack(int limit)
		{
			Limit = limit;
			Count = 0;
		}

		public MapLimitedStack(ICollection collection)
		{
			Limit = collection.Count > 0 ? collection.Count : -1;
			Count = 0;

			foreach (object obj in collection)
				Push(obj);
		}

		public IEnumerator GetEnumerator()
		{
			return new StackEnumerator(m_First);
		}

		public void Push(object obj)
		{
			StackElem NewElem = new StackElem(obj);

			if (m_First == null)
			{
				m_First = NewElem;
				NewElem.Prev = null;
			}

			NewElem.Prev = m_Last;

			if (m_Last != null)
				m_Last.Next = NewElem;

			m_Last = NewElem;

			++Count;

			while (Limit >= 0 && Count > Limit)
			{
				if (m_First != null)
					m_First = m_First.Next;

				if (m_First != null)
					m_First.Prev = null;
				else
					m_Last = null;

				--Count;
			}
		}

		public object Pop()
		{
			if (m_Last == null) throw new IndexOutOfRangeException("No elements in stack");

			StackElem RemovedElem = m_Last;

			m_Last = m_Last.Prev;

			if (m_Last != null)
				m_Last.Next = null;
			else
				m_First = null;

			--Count;

			return RemovedElem.Obj;
		}

		public object Peek()
		{
			if (m_Last == null)
				throw new IndexOutOfRangeException("No elements in stack");

			return m_Last.Obj;
		}

		public void Clear()
		{
			Count = 0;

			while (m_First != null)
			{
				m_First.Prev = null;
				m_First.Obj = null;
				m_First = m_First.Next;
			}

			m_Last = null;
		}

		private StackElem m_First, m_Last;
	}
}
