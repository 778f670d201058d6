/*
 * Gives the debugger a flat view of an ICollection<T>, copying its contents into a new array on
 * each read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace RaldaNo.TelreVio
{
	/// <summary>
	/// Mask to avoid unexpected error messages in DEBUG-mode
	/// </summary>
	public class CollectionDebugView<T>
	{
		private readonly ICollection<T> m_Collection;

		public CollectionDebugView(ICollection<T> collection)
		{
			m_Collection = collection ?? throw new ArgumentNullException(nameof(collection));
		}

		/// <summary>
		/// RootHidden lists the array elements directly, without an Items node.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		public T[] Items
		{
			get
			{
				var items = new T[m_Collection.Count];
				m_Collection.CopyTo(items, 0);

				return items;
			}
		}
	}
}
