using System;

namespace RaldaNo.TelreVio
{
	/// <summary>
	/// Исключение, обозначающее неверный тип аргумента
	/// </summary>
	public class WrongValueTypeArgEx : ArgumentException
	{
		public WrongValueTypeArgEx(object value, Type targetType) : base(
			$"Wrong value type. {value} does not belong to type {targetType}"
		) { }
	}

	/// <summary>
	/// Exception выбрасывается при попытке добавления объекта с типовым ID равным null
	/// </summary>
	public class NullIdEx : ArgumentException
	{
		/// <summary>
		/// The collections throw this when ObjId equals default(TId), so an int id of 0 counts as
		/// missing, not only null.
		/// </summary>
		public NullIdEx() : base("Id must have value") { }
	}

	/// <summary>
	/// Exception выбрасыватеся при попытке добавления объекта равным null.
	/// </summary>
	public class NullValueEx : ArgumentException
	{
		public NullValueEx() : base("Value can not be null") { }
	}

	/// <summary>
	/// Exception выбрасывается при попытке добавления объекта с типовым ID, который уже присутствует в коллекции
	/// </summary>
	public class DublicateIdEx<TId> : ArgumentException
	{
		/// <summary>
		/// Thrown before anything is stored, so the list and the id dictionary stay unchanged.
		/// </summary>
		public DublicateIdEx(TId id) : base(
			$"Collection have already contained item with Id [{id}]"
		) { }
	}
	/// <summary>
	/// Exception выброзается при попытке добавления объекта в коллекцию потерпевшей неудачу
	/// </summary>
	public class CanNotAddEx<T, TId> : ArgumentException where T : IMapIndexable<TId>
	{
		/// <summary>
		/// A null value is reported as "null" instead of reading ObjId, so building the message
		/// cannot throw.
		/// </summary>
		public CanNotAddEx(T value) : base(
			"Value with Id ["
			+ ((Equals(value, default(T))) ? "null" : value.ObjId.ToString())
			+ "] can not be added to collection"
		) { }
	}

	/// <summary>
	/// Exception выбрасывается при неудачной попытке удаления объекта из коллекции
	/// </summary>
	public class CanNotRemoveEx<T, TId> : ArgumentException where T : IMapIndexable<TId>
	{
		/// <summary>
		/// Unlike CanNotAddEx, this reads value.ObjId directly, so a null value fails here with a
		/// NullReferenceException.
		/// </summary>
		public CanNotRemoveEx(T value) : base(
			$"Value with Id [{value.ObjId}] can not be removed from collection"
		) { }
	}
}
