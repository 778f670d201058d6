using System;

namespace RaldaNo.TelreVio
{
    /// <summary>
    /// Address parts that AddressMatch checks.
    /// </summary>
    [Flags]
    public enum EnumAddrPart
    {
        None = 0,
        StreetName = 1,
        StreetType = 2,
        Suburb = 4,
        PostCode = 8,
        State = 16,
        RestrictedState = 32,
        RestrictedSuburbPostcode = 64
    }
}
