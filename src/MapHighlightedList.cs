using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using RaldaNo.Logger;

using static RaldaNo.Global.Classes.GlobalTools;
using static RaldaNo.MapCore.Classes.MapGlobals;

namespace RaldaNo.TelreVio
{
	/// <summary>
	/// Класс представляет из себя список, повторяющий функционал встроенного List&lt;T&gt;
	/// Дополнительной возможностью является отслеживание выделения в списке.
	/// В случае очистки списка все выделения также снимаются.
	/// </summary>
	/// <remarks>Работает эффективно только при T : IIdCode, IMapHighlightable </remarks>
	[DebuggerTypeProxy(typeof(CollectionDebugView<>))]
#if NETSTANDARD
	[DebuggerDisplay("MapHighlightedList<{typeof(T).Name}> {Count} items")]
#endif
	public class MapHighlightedList<T> : ATDList<T> where T : IIdCode, IMapHighlightable
	{
		public event EventHappensDelegate OnCollectionChanged;

		/// <summary>
		/// Удаление всех элементов из коллекции. Выполняется так же предварительное снятие выделения
		/// </summary>
		public override void Clear()
		{
			lock (m_SafeUpdate)
			{
				foreach (T Item in m_List)
					Item.IsHighlighted = false;

				base.Clear();
				NotifyCollectionChanged();
			}
		}

		/// <summary>
		/// Добавление элемента. Если элементе не выделен то он автоматически выделяется
		/// </summary>
		public override bool Add(T item)
		{
			lock (m_SafeUpdate)
			{
				if (base.Add(item))
				{
					item.IsHighlighted = true;
					NotifyCollectionChanged();
					return true;
				}
				else
					return false;
			}
		}

		/// <summary>
		/// Вставляет элемент коллекции по определенному индексу в текущем List&lt;T&gt;. Если элементе не выделен то он автоматически выделяется
		/// </summary>
		public override bool Insert(int index, T item)
		{
			lock (m_SafeUpdate)
			{
				if (base.Insert(index, item))
				{
					item.IsHighlighted = true;
					NotifyCollectionChanged();
					return true;
				}
				else
					return false;
			}
		}

		/// <summary>
		/// Вставляет элементы коллекции, начиная с указанного индекса в текущем List&lt;T&gt;.
		/// PERFORMANCE HACK: Выполняется по другому сценарию если в текущий список вставляются залитые данные.
		/// (Все элементы в списке предварительно отсутствуют)
		/// Дополнительно перед вставкой списка все элементы (если такие будут) перезаливаются.
		/// Из-за этой фичи это самый медленный метод из InsertRange
		/// </summary>
		public override void InsertRange(int index, IEnumerable<T> collection)
		{
			if (index < 0)
				return;

			lock (m_SafeUpdate)
			{
				List<T> NewItems = collection.ToList();

				foreach (T Item in NewItems)
				{
					if (Item.Id.HasValue && ContainsKey(Item))
					{
						T OldItem = m_Dict[Item.Id.Value];

						OldItem.IsHighlighted = false;
						m_List.Remove(m_Dict[Item.Id.Value]);
					}

					AddToDict(Item, checkBeforeAdd: false);
					Item.IsHighlighted = true;
				}

				m_List.InsertRange(Math.Min(index, Count), NewItems);
				NotifyCollectionChanged();
			}
		}

		/// <summary>
		/// Удаление элемента из списка. 
		/// С удалением элемента он также теряет метку "выделен"
		/// </summary>
		public override bool Remove(T item)
		{
			if (item == null) return false;

			lock (m_SafeUpdate)
			{
				if (base.Remove(item))
				{
					item.IsHighlighted = false;
					NotifyCollectionChanged();
					return true;
				}
				else
					return false;
			}
		}

		/// <summary>
		/// Удаление элементов с начальным индексом index в количестве count.
		/// После удаления все элементы теряют метку "выделен"
		/// </summary>
		public override void RemoveRange(int index, int count)
		{
			lock (m_SafeUpdate)
			{
				if ((index < 0) || (count <= 0) || (index + count > Count))
					return;

				for (int i = 0; i < count; ++i)
				{
					T Item = m_List[index + i];
					Item.IsHighlighted = false;
				}

				base.RemoveRange(index, count);
				NotifyCollectionChanged();
			}
		}

		/// <summary>
		/// Удаление элемента по позиции index. 
		/// С удалением элемента он также теряет метку "выделен"
		/// </summary>
		public override bool RemoveAt(int index)
		{
			lock (m_SafeUpdate)
			{
				T Item = m_List[index];
				Item.IsHighlighted = false;

				bool Result = base.RemoveAt(index);
				NotifyCollectionChanged();

				return Result;
			}
		}

		/// <summary>
		/// Заменяет элемент в позиции с конкретным Id. Если позиции нет, то замена не выполняется.
		/// Если новый элемент был выделен, то для удаляемого будет сброшено выделение.
		/// Снятие/установка выделения выполняется только если имеет место реальная замена.
		/// Метод ReplaceById в данном контексте более приоритетен для использования чем прямая вставка на основе индекса:list[index]=item
		/// </summary>
		public override bool ReplaceById(T item)
		{
			lock (m_SafeUpdate)
			{
				T FoundItem = GetById(item);

				if (Equals(FoundItem, default(T)))
					return false;

				FoundItem.IsHighlighted = false;

				try
				{
					if (!Equals(FoundItem, item))
						this[IndexOf(FoundItem)] = item;

					item.IsHighlighted = true;
				}
				catch (Exception Ex)
				{
					if (m_Log.IsDebugEnabled)
						m_Log.Debug("Can not replace item by Id", Ex);

					return false;
				}
			}

			NotifyCollectionChanged();

			return true;
		}

		/// <summary>
		/// Непосредственная установка элемента в позицию index.
		/// С удаления установленного элемента он также теряет метку "выделен"
		/// </summary>
		public override T this[int index]
		{
			get => base[index];
			set
			{
				if (Equals(value, default(T))) throw NullValueEx;
				if (!value.Id.HasValue) throw GetNullIdEx(value);

				lock (m_SafeUpdate)
				{
					T CurrItem = m_List[index];

					if (CurrItem.Id.HasValue)
					{
						if (
							!Equals(CurrItem.Id.Value, value.Id.Value)
							&& ContainsKey(value)
						)
							throw DublicateIdEx(value.Id.Value);
					}


					if (!AddToDict(value, checkBeforeAdd: false))
						throw CanNotAddEx(value);

					if (CurrItem.Id.HasValue && (value.Id.Value != CurrItem.Id.Value))
						RemoveFromDict(CurrItem);

					CurrItem.IsHighlighted = false;
					m_List[index] = value;
					value.IsHighlighted = true;

					NotifyCollectionChanged();
				}
			}
		}

		public override string ToString()
		{
			return $"MapHighlightedList<{typeof(T)}> - {Count} items.";
		}



		/// <summary>
		/// Уведомление. Атрибут virtual не ставится для того, чтобы не нарушать order вызова и не конфликтовать с другими
		/// методами с атрибутом virtual
		/// </summary>
		protected void NotifyCollectionChanged()
		{
			if (!m_IsRaiseEventsDisabled)
				OnCollectionChanged?.Invoke();
		}

		private bool m_IsRaiseEventsDisabled;

		/// <summary>
		/// Начало пакетного заполнения списка. На это время подавляются пересылки данных об изменениях коллекции
		/// </summary>
		public void BeginUpdate()
		{
			m_IsRaiseEventsDisabled = true;
		}

		/// <summary>
		/// Конец пакетного заполнения списка
		/// Списаны изменения никуда не исчезают. Исправляется только их обработка.
		/// По окончании подавления изменений помимо перезаливки данных можно запустить событие OnCollectionChange
		/// параметр raiseEvent
		/// </summary>
		/// <param name="raiseEvent">True -  при окончанием пакетного обновления списка автоматически запустить событие OnCollectionChanged</param>
		public void EndUpdate(bool raiseEvent)
		{
			m_IsRaiseEventsDisabled = false;

			if (raiseEvent)
				NotifyCollectionChanged();
		}
	}
}
