namespace RaldaNo.TelreVio
{
	/// <summary>
	/// MapIndexedList keyed by the item's Id, with the members that derived lists override.
	/// </summary>
	public class ATDList<T> : MapIndexedList<T, long> where T : IIdCode
	{
		protected NullValueEx NullValueEx => new NullValueEx();

		public new virtual T this[int index]
		{
			get => base[index];
			set => base[index] = value;
		}

		public new virtual void RemoveRange(int index, int count)
		{
			base.RemoveRange(index, count);
		}
	}
}
