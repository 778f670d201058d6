using System;

namespace RaldaNo.TelreVio
{
    /// <summary>
    /// Picks the restricted suburb/postcode and state checks over the plain ones.
    /// </summary>
    [Flags]
    public enum ResolvingParametersEnum
    {
        RestrictedSuburbPostCode = 1,
        RestrictedState = 2
    }
}
