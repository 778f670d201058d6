using System;

namespace RaldaNo.TelreVio.Tools
{
    /// <summary>
    /// Dictionary key of two longs with value equality; (a, b) and (b, a) are different keys.
    /// </summary>
    public struct DualInt64Key : IEquatable<DualInt64Key>
    {
        #region Fields

        private readonly long m_First;
        private readonly long m_Second;

        #endregion Fields

        public DualInt64Key(long first, long second)
        {
            m_First = first;
            m_Second = second;
        }

        #region Equality

        public bool Equals(DualInt64Key other) => m_First == other.m_First && m_Second == other.m_Second;

        public override bool Equals(object obj) => obj is DualInt64Key other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(m_First, m_Second);

        #endregion Equality
    }
}
