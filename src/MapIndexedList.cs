using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Reflection;

using RaldaNo.Logger;

using static RaldaNo.Global.Classes.GlobalTools;

namespace RaldaNo.TelreVio
{
	/// <summary>
	/// Класс представляет из себя список, повторяющий функционал встроенного List&lt;T&gt;
	/// Отличие состоит в том, что его можно получить сразу и в виде упорядоченного словаря отображающего (TId>Т)
	/// (создается на основе встроенного Dictionary&lt;TId, T&gt;)
	/// Таким образом он больше подходит для "нарезки" слоев класса MapLayer
	/// </summary>
#if NETSTANDARD
	[DebuggerTypeProxy(typeof(CollectionDebugView<>))]
	[DebuggerDisplay("MapIndexedList<{typeof(T).Name}> - {Count} items")]
#endif
	public class MapIndexedList<T, TId> : IList<T>, IList where T : IMapIndexable<TId>
	{
		public int Count => m_List.Count;

		public T First => Count != 0 ? m_List[0] : default(T);

		public T Last => Count != 0 ? m_List[m_List.Count - 1] : default(T);

		object IList.this[int index]
		{
			get => this[index];
			set
			{
				this[index] = (T)value;
			}
		}

		public T this[int index]
		{
			get => m_List[index];
			set
			{
				if (Equals(value, default(T))) throw new NullValueEx();
				if (Equals(value.ObjId, default(TId))) throw new NullIdEx();

				lock (m_SafeUpdate)
				{
					T CurrItem = m_List[index];

					if (
						!Equals(CurrItem.ObjId, value.ObjId)
						&& ContainsKey(value)
					)
						throw new DublicateIdEx<TId>(value.ObjId);

					if (!AddToDict(value, checkBeforeAdd: false))
						throw new CanNotAddEx<T, TId>(value);

					if (!Equals(value.ObjId, CurrItem.ObjId))
						RemoveFromDict(CurrItem);

					m_List[index] = value;
				}
			}
		}

		object ICollection.SyncRoot => ((ICollection)m_List).SyncRoot;

		public ReadOnlyCollection<T> AsReadOnly()
		{
			return m_List.AsReadOnly();
		}

		/// <summary>
		/// Устанавливает новый набор элементов.
		/// </summary>
		/// <param name="list"></param>
		protected void SetList(List<T> list)
		{
			lock (m_SafeUpdate)
			{
				m_List = list;
				RepairIndexSecure();
			}
		}

		/// <summary>
		/// Перестраивает внутренний индекс Словаря без проверки на дубли.
		/// </summary>
		public void RepairIndex()
		{
			lock (m_SafeUpdate)
			{
				m_Dict.Clear();
				m_List.ForEach(item => AddToDict(item, checkBeforeAdd: false));
			}
		}

		/// <summary>
		/// Безопасная перестройка внутреннего индекса Словарь по объекту Id.
		/// В отличие от обычной  версии производится дополнительная проверка на ошибки с дублями.
		/// В случае их наличия возвращается Exception
		/// </summary>
		public void RepairIndexSecure()
		{
			lock (m_SafeUpdate)
			{
				m_Dict.Clear();

				foreach (T Item in m_List)
				{
					if (!AddToDict(Item))
					{
						throw new AmbiguousMatchException(
							$"RepairIndexSecure: Duplicate found! " +
							$"TDList<{typeof(T)}> Item {Item.ObjId} already exists"
						);
					}
				}
			}
		}

		/// <summary>
		/// Защита от неверного типа в методах с аргументом типа object.
		/// В случае использования обертки для встроенного типа, лучше использовать более специализированный тип T напрямую
		/// </summary>
		/// <param name="value">Объект для проверки</param>
		protected void VerifyValueType(object value)
		{
			if (!IsCompatibleObject(value))
				throw new WrongValueTypeArgEx(value, typeof(T));
		}

		/// <summary>
		/// Получение перечислителя для обеспечения <see cref="ICollection">встроенного интерфейса Enumerator</see>
		/// </summary>
		public IEnumerator<T> GetEnumerator()
		{
			return m_List.GetEnumerator();
		}

		/// <summary>
		/// Получение перечислителя для обеспечения <see cref="ICollection">встроенного интерфейса Enumerator</see>
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return m_List.GetEnumerator();
		}

		/// <summary>
		/// Применение внешнего метода ко всем элементам списка
		/// </summary>
		/// <param name="action">Внешний метод</param>
		public void ForEach(Action<T> action)
		{
			m_List.ForEach(action);
		}

		/// <summary>
		/// Поиск всех элементов списка, удовлетворяющих условиям condition
		/// </summary>
		/// <typeparam name="TU">Подтип. Например, индекс содержит основной тип Surface, но условия накладываются только на подтип SurfaceFlat</typeparam>
		/// <param name="condition">Условие фильтрации</param>
		public IEnumerable<TU> FindItems<TU>(Predicate<T> condition) where TU : T
		{
			foreach (T Item in m_List)
			{
				if (condition.Invoke(Item))
					yield return (TU)Item;
			}
		}

		/// <summary>
		/// Проверка, что данный элемент может быть помещен в коллекцию IList. Полезно для обеспечения 
		/// передачи механизма ввода элементов в случае создания декоратора для встроенного типа
		/// </summary>
		protected bool IsCompatibleObject(object value)
		{
			return ((value is T) || ((value == null) && !typeof(T).IsValueType));
		}

		bool ICollection.IsSynchronized => ((ICollection)m_List).IsSynchronized;

		/// <summary>
		/// Проверка содержится ли элемент в коллекции. <see cref="ICollection">вытекает из встроенного интерфейса IList</see>
		/// </summary>
		bool IList.Contains(object item)
		{
			return IsCompatibleObject(item) && Contains((T)item);
		}

		/// <summary>
		/// Проверка содержится ли элемент в коллекции.
		/// </summary>
		public bool Contains(T item)
		{
			return (!Equals(item, default(T)) && Equals(item, GetById(item)));
		}

		bool IList.IsReadOnly => false;

		/// <summary>
		/// Проверка размера коллекции. <seealso cref="ICollection">Вытекает из встроенного интерфейса IList</seealso>
		/// </summary>
		bool IList.IsFixedSize => false;

		/// <summary>
		/// Проверка содержится ли коллекция данный ключ
		/// </summary>
		public bool ContainsKey(T item)
		{
			if (!Equals(item, default(T)))
			{
				if (!Equals(item.ObjId, default(TId)))
					return ContainsKey(item.ObjId);
			}

			return false;
		}

		/// <summary>
		/// Проверка содержит ли коллекция данный ключ
		/// </summary>
		public bool ContainsKey(TId key)
		{
			return (!Equals(key, default(TId)) && m_Dict.ContainsKey(key));
		}

		/// <summary>
		/// Поиск по общему условию. Расширяет встроенный метод для поиска при помощи Predicate
		/// </summary>
		/// <param name="match"></param>
		public bool Exists(Predicate<T> match)
		{
			return m_List.Exists(match);
		}

		public bool IsReadOnly => ((ICollection<T>)m_List).IsReadOnly;

		/// <summary>
		/// Поиск индекса для определенного объекта. Передача в "рамки" коллекции IList
		/// <see cref="IList">Данный интерфейс вытекает из встроенного интерфейса IList</see>
		/// </summary>
		int IList.IndexOf(object item)
		{
			if (!IsCompatibleObject(item)) return -1;

			return IndexOf((T)item);
		}

		/// <summary>
		/// Поиск индекса для определенного объекта
		/// </summary>
		public int IndexOf(T item)
		{
			if (!Equals(item, default(T)))
				return m_List.IndexOf(item);

			return -1;
		}

		/// <summary>
		/// Получение индекса элемента по его типовому идентификатору
		/// </summary>
		public int GetIdxById(T item)
		{
			return IndexOf(GetById(item));
		}

		/// <summary>
		/// Получение индекса элемента по его типовому идентификатору
		/// </summary>
		public int GetIdxById(TId id)
		{
			return IndexOf(GetById(id));
		}

		/// <summary>
		/// Получение элемента на основе типового Id из словаря
		/// </summary>
		public T GetById(T item)
		{
			if (!Equals(item, default(T)))
			{
				if (!Equals(item.ObjId, default(TId)))
					return GetById(item.ObjId);
			}

			return default(T);
		}

		/// <summary>
		/// Получение элемента на основе типового Id из словаря
		/// </summary>
		public T GetById(TId id)
		{
			return ContainsKey(id) == false ? default(T) : m_Dict[id];
		}

		/// <summary>
		/// Получение элемента на основе его Id из словаря. Про передачи как объекта внешнего типа
		/// </summary>
		public T GetById(object obj)
		{
			return
				obj is T Item
				? GetById(Item)
				: obj is TId Id
				? GetById(Id)
				: default(T);
		}

		/// <summary>
		/// Копирует массив в коллекцию. Передача в "рамки" интерфейса IList.
		/// <see cref="IList">Метод вытекает из встроенного интерфейса IList</see>
		/// </summary>
		void ICollection.CopyTo(Array array, int index)
		{
			((ICollection)m_List).CopyTo(array, index);
		}

		/// <summary>
		/// Копирует массив в коллекцию.
		/// </summary>
		public void CopyTo(T[] array, int arrayIndex)
		{
			m_List.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Копирование содержимого списка в массив
		/// </summary>
		public T[] ToArray()
		{
			lock (m_SafeUpdate)
				return m_List.ToArray();
		}

		/// <summary>
		/// Получение пересечения текущей коллекции и новой коллекции.
		/// Полезно для перемещения элементов в списке
		/// </summary>
		public List<T> IntersectWith(IEnumerable<T> collection)
		{
			List<T> Result = new List<T>();

			foreach (T Item in collection)
			{
				if (Contains(Item))
					Result.Add(Item);
			}

			return Result;
		}

		/// <summary>
		/// Получение списка объектов в линейном представлении в виде строки с разделителями
		/// </summary>
		/// <param name="delimiter">Разделитель элементов в списке</param>
		public string GetDelimitedIdList(string delimiter = "~")
		{
			if (Count == 0) return string.Empty;

			List<string> StringList = m_List.ConvertAll((item) => item.ObjId.ToString());
			return delimiter + string.Join(delimiter, StringList.ToArray()) + delimiter;
		}


		/// <summary>
		/// Добавляет элемент в справочник
		/// </summary>
		/// <param name="item">Помещаемый объект</param>
		/// <param name="checkBeforeAdd">В первоначальной версии ставим всегда проверка. 
		/// При делегировании проверку делает вызывающая функция</param>
		protected bool AddToDict(T item, bool checkBeforeAdd = true)
		{
			lock (m_SafeUpdate)
			{
				if (Equals(item, default(T)) || Equals(item.ObjId, default(TId)))
					return false;

				if (checkBeforeAdd && m_Dict.ContainsKey(item.ObjId))
					return false;

				m_Dict[item.ObjId] = item;

				return true;
			}
		}

		/// <summary>
		/// Добавляет элемент в список. Для этого нужно чтобы у элемента было типовое поле Id заполнено.
		/// В противном случае кидается Exception. Данный метод является явно реализованный методом интерфейса ICollection
		/// </summary>
		void ICollection<T>.Add(T item)
		{
			if (item == null) throw new NullValueEx();

			lock (m_SafeUpdate)
			{
				if (Equals(item, default(T))) throw new NullValueEx();
				if (Equals(item.ObjId, default(TId))) throw new NullIdEx();
				if (ContainsKey(item)) throw new DublicateIdEx<TId>(item.ObjId);

				if (!AddToDict(item, checkBeforeAdd: false))
					throw new CanNotAddEx<T, TId>(item);

				m_List.Add(item);
			}
		}

		/// <summary>
		/// Добавляет элемент в список. Для этого нужно чтобы у элемента было типовое поле Id заполнено.
		/// В противном случае кидается Exception 
		/// Передача в "рамки" интерфейса IList.
		/// <see cref="IList">Данный интерфейс вытекает из встроенного интерфейса IList</see>
		/// </summary>
		int IList.Add(object item)
		{
			VerifyValueType(item);

			if (!Add((T)item)) return -1;

			return Count - 1;
		}

		/// <summary>
		/// Добавляет элемент в список. Для этого нужно чтобы у элемента было типовое поле Id заполнено.
		/// В противном случае кидается Exception 
		/// </summary>
		public virtual bool Add(T item)
		{
			lock (m_SafeUpdate)
			{
				if (Equals(item, default(T))) throw new NullValueEx();
				if (Equals(item.ObjId, default(TId))) throw new NullIdEx();
				
				try
				{
					if (ContainsKey(item))
						return false;

					if (!AddToDict(item, checkBeforeAdd: false))
						return false;

					m_List.Add(item);

					return true;
				}
				catch
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Добавляет элемент в список или заменяет его на новый в случае присутствия элемента с таким ID в коллекции.
		/// Для этого нужно чтобы у элемента было типовое поле Id заполнено. В противном случае кидается Exception.
		/// <see cref="Add">Про добавление элемента в коллекцию</see>
		/// <see cref="ReplaceById">Про замену элемента в коллекции по Id</see>
		/// </summary>
		public virtual bool AddOrReplace(T item)
		{
			lock (m_SafeUpdate)
			{
				if (Equals(item, default(T))) throw new NullValueEx();
				if (Equals(item.ObjId, default(TId))) throw new NullIdEx();

				try
				{
					T Item = GetById(item);

					if (Equals(Item, default(T)))
					{
						if (!AddToDict(item, checkBeforeAdd: false))
							return false;

						m_List.Add(item);
						return true;
					}

					if (Equals(Item, item))
						return true;

					try
					{
						this[IndexOf(Item)] = item;
					}
					catch (Exception Ex)
					{
						if (m_Log.IsDebugEnabled)
							m_Log.Debug("Can not replace item by Id", Ex);

						return false;
					}

					return true;
				}
				catch
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Добавить массив объектов в коллекцию
		/// </summary>
		public virtual void AddArray(T[] array)
		{
			lock (m_SafeUpdate)
			{
				foreach (T Item in array)
					Add(Item);
			}
		}

		/// <summary>
		/// "Сборка смеси" добавление в коллекцию элементов из внешней коллекции. Аналогично методу Append в BCL
		/// </summary>
		public virtual void AddRange(IEnumerable<T> collection)
		{
			lock (m_SafeUpdate)
				foreach (T Item in collection)
					Add(Item);
		}

		/// <summary>
		/// "Сборка смеси" добавление в коллекцию элементов из внешней коллекции. Аналогично методу Append в BCL
		/// </summary>
		public virtual void AddRange(IEnumerable collection)
		{
			lock (m_SafeUpdate)
				foreach (object value in collection)
				{
					if (value is T Item)
						Add(Item);
				}
		}

		/// <summary>
		/// Вставка элемента в коллекцию по индексу. Передача в "рамки" интерфейса IList.
		/// <see cref="IList">Данный метод вытекает из встроенного интерфейса IList</see>
		/// </summary>
		void IList.Insert(int index, object item)
		{
			VerifyValueType(item);

			((IList<T>)this).Insert(index, (T)item);
		}

		/// <summary>
		/// Вставка элемента в коллекцию по индексу
		/// </summary>
		void IList<T>.Insert(int index, T item)
		{
			if (item == null) throw new NullValueEx();

			lock (m_SafeUpdate)
			{
				if (Equals(item, default(T))) throw new NullValueEx();
				if (Equals(item.ObjId, default(TId))) throw new NullIdEx();
				if (ContainsKey(item)) throw new DublicateIdEx<TId>(item.ObjId);

				if (!AddToDict(item, checkBeforeAdd: false))
					throw new CanNotAddEx<T, TId>(item);

				m_List.Insert(index, item);
			}
		}

		/// <summary>
		/// Вставка набора элементов в коллекцию начиная с позиции index.
		/// Элементы с теми же Id, уже присутствующие в коллекции, предварительно удаляются из списка
		/// </summary>
		public virtual void InsertRange(int index, IEnumerable<T> collection)
		{
			if (index < 0 || collection == null) return;

			lock (m_SafeUpdate)
			{
				foreach (T Item in collection)
				{
					if (ContainsKey(Item))
					{
						m_List.Remove(m_Dict[Item.ObjId]);
					}

					AddToDict(Item, checkBeforeAdd: false);
				}

				m_List.InsertRange(Math.Min(index, Count), collection);
			}
		}

		/// <summary>
		/// Вставка элемента в коллекцию по позиции index.
		/// В случае ошибки возвращается false
		/// </summary>
		public virtual bool Insert(int index, T item)
		{
			lock (m_SafeUpdate)
			{
				try
				{
					((IList<T>)this).Insert(index, item);
				}
				catch (Exception Ex)
				{
					m_Log.DebugFormat("Can not insert item {0} due to error: {1}", item, GetExceptionMessage(Ex));
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Вставляет элемент newItem в коллекцию по позиции элемента oldItem
		/// <see cref="IList">В отличие от метода Inser из IList вставляемый элемент сбрасывает 
		/// предыдущий элемент на позиции index</see>
		/// </summary>
		public virtual bool Replace(T oldItem, T newItem)
		{
			lock (m_SafeUpdate)
			{
				try
				{
					if (!Equals(oldItem, newItem))
						this[IndexOf(oldItem)] = newItem;
				}
				catch (Exception Ex)
				{
					if (m_Log.IsDebugEnabled)
						m_Log.Debug("Can not replace item by Id", Ex);

					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Заменяет элемент в коллекции с соответствующим типовым Id на новый объект.
		/// В случае если подходящего элемента в коллекции нет, то новый объект не добавляется
		/// В случае успещной замены элементов возвращается true, иначе false
		/// </summary>
		public virtual bool ReplaceById(T item)
		{
			lock (m_SafeUpdate)
			{
				T FoundItem = GetById(item);

				if (Equals(FoundItem, default(T)))
					return false;

				try
				{
					if (!Equals(FoundItem, item))
						this[IndexOf(FoundItem)] = item;
				}
				catch (Exception Ex)
				{
					if (m_Log.IsDebugEnabled)
						m_Log.Debug("Can not replace item by Id", Ex);

					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Удаляет элемент из коллекции
		/// </summary>
		/// <param name="item">Удаляемый элемент</param>
		protected bool RemoveFromDict(T item)
		{
			lock (m_SafeUpdate)
				return (!Equals(item.ObjId, default(TId)) && ContainsKey(item) && m_Dict.Remove(item.ObjId));
		}

		/// <summary>
		/// Удаляет элемент из списка. Имеет смысл только если во внешнем типе эффективно реализованы проверка
		/// и удаление вне контекста IList. Т.е не выполняется попытка вставить в список новый объект с типом object
		/// однако атрибут Id при этом соблюден <seealso cref="Remove">Более приоритетный метод удаления внутри коллекции</seealso>
		/// </summary>
		void IList.Remove(object item)
		{
			if (IsCompatibleObject(item))
				Remove((T)item);
		}

		/// <summary>
		/// Удаляет элемент из списка. Производится по его <see cref="IMapIndexable">типажу объекта</see>
		/// </summary>
		public virtual bool Remove(T item)
		{
			if (item == null) return false;

			lock (m_SafeUpdate)
			{
				if (Equals(item.ObjId, default(TId)) || !ContainsKey(item))
					return false;

				T CheckableItem = m_Dict[item.ObjId];

				m_Dict.Remove(item.ObjId);
				m_List.Remove(CheckableItem);

				return true;
			}
		}

		/// <summary>
		/// Удаляет элемент из списка. Производится по его <see cref="IMapIndexable">типажу объекта</see>
		/// </summary>
		public virtual bool RemoveById(T item)
		{
			T FoundItem = GetById(item);

			return !Equals(FoundItem, default(T)) && Remove(FoundItem);
		}

		/// <summary>
		/// Удаляет элемент из списка по указанному <see cref="IMapIndexable">Id Типажу элемента</see>
		/// В случае некорректного Id ничего не делает
		/// </summary>
		public virtual bool RemoveById(TId id)
		{
			T FoundItem = GetById(id);

			return !Equals(FoundItem, default(T)) && Remove(FoundItem);
		}

		/// <summary>
		/// Удаляет элемент из списка по указанному индексу
		/// </summary>
		void IList.RemoveAt(int index)
		{
			((IList<T>)this).RemoveAt(index);
		}

		/// <summary>
		/// Удаляет элемент из списка по указанному индексу. Производится явная реализация метода интерфейса
		/// </summary>
		void IList<T>.RemoveAt(int index)
		{
			lock (m_SafeUpdate)
			{
				T Item = m_List[index];

				if (!RemoveFromDict(Item))
					throw new CanNotRemoveEx<T, TId>(Item);

				m_List.RemoveAt(index);
			}
		}

		/// <summary>
		/// Удаляет элемент из списка по указанному индексу
		/// </summary>
		public virtual bool RemoveAt(int index)
		{
			lock (m_SafeUpdate)
			{
				try
				{
					((IList<T>)this).RemoveAt(index);
				}
				catch (Exception Ex)
				{
					m_Log.DebugFormat("Can not remove item[{0}] due to error: {1}", index, GetExceptionMessage(Ex));
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Удаляет набор элементов из списка
		/// </summary>
		public virtual bool RemoveRange(IEnumerable<T> collection)
		{
			bool bResult = false;

			lock (m_SafeUpdate)
			{
				foreach (T item in collection)
				{
					if (Remove(item))
						bResult = true;
				}
			}

			return bResult;
		}

		/// <summary>
		/// Удаляет набор элементов из списка
		/// </summary>
		public virtual bool RemoveRange(IEnumerable collection)
		{
			bool bResult = false;

			lock (m_SafeUpdate)
			{
				foreach (object value in collection)
				{
					if (value is T Item)
					{
						if (Remove(Item))
							bResult = true;
					}
				}
			}

			return bResult;
		}

		/// <summary>
		/// Удаляет набор элементов из списка
		/// </summary>
		public virtual bool RemoveRange(int index, int count)
		{
			lock (m_SafeUpdate)
			{
				if ((index < 0) || (count <= 0) || (index + count > Count))
					return false;

				for (int i = 0; i < count; ++i)
					RemoveFromDict(m_List[index + i]);

				m_List.RemoveRange(index, count);
				return true;
			}
		}

		/// <summary>
		/// Удаляет все элементы из списка по условию
		/// </summary>
		public virtual int RemoveAll(Predicate<T> match)
		{
			lock (m_SafeUpdate)
			{
				List<T> SearchResult = FindAll(match);

				if (SearchResult.Count > 0)
					RemoveRange(SearchResult);

				return SearchResult.Count;
			}
		}

		/// <summary>
		/// Очищает список
		/// </summary>
		public virtual void Clear()
		{
			lock (m_SafeUpdate)
			{
				m_Dict.Clear();
				m_List.Clear();
			}
		}

		/// <summary>
		/// Поиск объекта по заданным критериям фильтрации
		/// </summary>
		public T Find(Predicate<T> match)
		{
			return m_List.Find(match);
		}

		/// <summary>
		/// Поиск набора объектов по заданным критериям фильтрации
		/// </summary>
		public MapIndexedList<T, TId> FindAll(Predicate<T> match)
		{
			if (match == null) throw new ArgumentNullException(nameof(match));

			MapIndexedList<T, TId> Result = new MapIndexedList<T, TId>();

			foreach (var Item in m_List)
			{
				if (match.Invoke(Item))
					Result.Add(Item);
			}

			return Result;
		}

		/// <summary>
		/// Поиск первого объекта в списке объектов по заданным критериям поиска
		/// </summary>
		public int FindIndex(Predicate<T> match)
		{
			return m_List.FindIndex(match);
		}

		/// <summary>
		/// Поиск первого объекта в списке с указанног индекса по заданным критериям поиска
		/// </summary>
		public int FindIndex(int startIndex, Predicate<T> match)
		{
			return m_List.FindIndex(startIndex, match);
		}

		/// <summary>
		/// Поиск первого объекта в заданном количестве объектов, начиная с указанного индекса
		/// </summary>
		public int FindIndex(int startIndex, int count, Predicate<T> match)
		{
			return m_List.FindIndex(startIndex, count, match);
		}

		/// <summary>
		/// Сортировка коллекции на основе внутреннего компоратора объекта
		/// </summary>
		public virtual void Sort()
		{
			lock (m_SafeUpdate)
				m_List.Sort();
		}
		/// <summary>
		/// Сортировка коллекции на основе внешнего компоратора объекта
		/// </summary>
		public virtual void Sort(IComparer<T> comparer)
		{
			lock (m_SafeUpdate)
				m_List.Sort(comparer);
		}

		/// <summary>
		/// Сортировка коллекции на основе внешнего компоратора объекта
		/// </summary>
		public virtual void Sort(Comparison<T> comparison)
		{
			lock (m_SafeUpdate)
				m_List.Sort(comparison);
		}

		/// <summary>
		/// Сортировка части коллекции, начиная с индекса index в количестве count на основе внешнего компоратора объекта
		/// </summary>
		public virtual void Sort(int index, int count, IComparer<T> comparer)
		{
			lock (m_SafeUpdate)
				m_List.Sort(index, count, comparer);
		}

		/// <summary>
		/// Перемещение элемента вверх по коллекции
		/// </summary>
		public virtual bool MoveUp(int index)
		{
			lock (m_SafeUpdate)
			{
				if ((index > 0) && (index < Count))
				{
					T SavedItem = m_List[index];

					m_List[index] = m_List[index - 1];
					m_List[index - 1] = SavedItem;

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Перемещение элемента вверх по коллекции
		/// </summary>
		public virtual bool MoveUp(T item)
		{
			lock (m_SafeUpdate)
			{
				if (!Equals(item, default(T)) && Contains(item))
					return MoveUp(IndexOf(item));
			}

			return false;
		}

		/// <summary>
		/// Перемещение элементов вверх по коллекции
		/// </summary>
		public virtual void MoveUp(IEnumerable<T> collection)
		{
			lock (m_SafeUpdate)
			{
				List<T> Intersection = IntersectWith(collection);

				if (Intersection.Count <= 0)
					return;

				int peak = Math.Max(IndexOf(Intersection[0]) - 1, 0);
				InsertRange(peak, Intersection);
			}
		}

		/// <summary>
		/// Перемещение элемента вниз по коллекции
		/// </summary>
		public virtual bool MoveDown(int index)
		{
			lock (m_SafeUpdate)
			{
				if ((index >= 0) && (index < Count - 1))
				{
					T SavedItem = m_List[index];

					m_List[index] = m_List[index + 1];
					m_List[index + 1] = SavedItem;

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Перемещение элемента вниз по коллекции
		/// </summary>
		public virtual bool MoveDown(T item)
		{
			lock (m_SafeUpdate)
			{
				if (!Equals(item, default(T)) && Contains(item))
					return MoveDown(IndexOf(item));
			}

			return false;
		}

		/// <summary>
		/// Перемещение элементов вниз по коллекции
		/// </summary>
		public virtual void MoveDown(IEnumerable<T> collection)
		{
			lock (m_SafeUpdate)
			{
				List<T> Intersection = IntersectWith(collection);

				if (Intersection.Count > 0)
					InsertRange(IndexOf(Intersection[0]) + 1, Intersection);
			}
		}

		/// <summary>
		/// Произвольное перемещение элемента по коллекции
		/// </summary>
		public virtual bool MoveToPosition(int fromPos, int toPos)
		{
			if ((fromPos < 0) || (fromPos >= Count))
				return false;

			int newPos = (toPos < 0) ? 0 : ((toPos >= Count) ? Count - 1 : toPos);

			if (fromPos == newPos)
				return false;

			lock (m_SafeUpdate)
			{
				T Item = m_List[fromPos];

				m_List.Remove(Item);
				m_List.Insert(newPos, Item);
			}

			return true;
		}

		/// <summary> 
		/// Произвольное перемещение элемента по коллекции
		/// </summary>
		public virtual bool MoveToPosition(T item, int toPos)
		{
			if (Equals(item, default(T)) || !Contains(item))
				return false;

			int fromPos = GetIdxById(item);

			int newPos = (toPos < 0) ? 0 : ((toPos >= Count) ? Count - 1 : toPos);

			if ((fromPos < 0) || (fromPos >= Count) || (fromPos == newPos))
				return false;

			lock (m_SafeUpdate)
			{
				m_List.Remove(item);
				m_List.Insert(newPos, item);
			}

			return true;
		}


		/// <summary>
		/// Получение набора элементов как List&lt;T&gt;
		/// </summary>
		public static implicit operator List<T>(MapIndexedList<T, TId> list)
		{
			return list.m_List;
		}

		/// <summary>
		/// Получение набора элементов с типом Dictionary&lt;TId, T&gt;
		/// </summary>
		public static implicit operator Dictionary<TId, T>(MapIndexedList<T, TId> list)
		{
			return list.m_Dict;
		}

		protected readonly ILogWrapper m_Log = LogWrapperManager.GetLogWrapper((MethodInfo.GetCurrentMethod().DeclaringType));

		protected readonly Object m_SafeUpdate = new Object();

		/// <summary>
		/// Индексный словарь сохраняющий ID объекта в списке
		/// </summary>
		protected readonly Dictionary<TId, T> m_Dict = new Dictionary<TId, T>();


		protected List<T> m_List = new List<T>();
	}
}
