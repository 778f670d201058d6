/*
 * Scores candidate addresses against an initial address and keeps those whose probability stays at
 * or above a trusted rank. The constructor normalizes the initial state and keeps only the
 * requested checks the initial address has data for. AddResult subtracts a penalty for each
 * mismatched part, and ApplyPenalty lets a MapAddressMatch skip it when its overall relevance is
 * below 1 and its match quality for that part is partial. Each scored candidate goes into a guess
 * list, and those reaching the rank go into a point-keyed map where the higher probability wins.
 * Factory methods build the check mask from resolving parameters, and Clear resets the collections
 * and MaxRank for reuse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RaldaNo.TelreVio
{
  public class AddressMatchHereMap : IAddressMatch
  {
    /// <summary>
    /// Used by both factory methods when no parameters are given.
    /// </summary>
    public static ResolvingParametersEnum DefaultParameters { get; } = ResolvingParametersEnum.RestrictedSuburbPostCode | ResolvingParametersEnum.RestrictedState;
    
    /// <summary>
    /// Selects the match-quality test in ApplyPenalty; RestrictedSuburbPostcode and RestrictedState
    /// have no case there, so those penalties always apply.
    /// </summary>
    private enum AddressPartEnum
    {
      StreetNumber,
      StreetName,
      StreetType,
      Suburb,
      RestrictedSuburbPostcode,
      Postcode,
      RestrictedState,
      State
    }

    private readonly IMapAddress m_InitialAddress;
    /// <summary>
    /// Set only in the constructor; AddResult reads its RestrictedSuburbPostcode and
    /// RestrictedState bits.
    /// </summary>
    readonly EnumAddrPart m_Check;
    /// <summary>
    /// Trusted rank: the entry threshold for m_Results and the base of the restricted penalties
    /// (m_Rank - 1).
    /// </summary>
    private readonly int m_Rank;
    /// <summary>
    /// Accepted candidates keyed by point; each key keeps only its highest-probability candidate.
    /// </summary>
    private readonly Dictionary<ClipperLib.DoublePoint, IMapAddress> m_Results = new Dictionary<ClipperLib.DoublePoint, IMapAddress>();
    /// <summary>
    /// Every scored candidate in the order it was added, including those below the rank.
    /// </summary>
    private readonly List<IMapAddress> m_GuessList = new List<IMapAddress>(20);

    /// <summary>
    /// Fill in all data before caling AddResult()
    /// But you can modify initialAddress StreetNumber
    /// </summary>
    public AddressMatchHereMap(IMapAddress initialAddress, EnumAddrPart check = EnumAddrPart.None, int trustedRank = 95)
    {
      m_InitialAddress = initialAddress ?? throw new ArgumentNullException(nameof(initialAddress), "InitialAddress must not be null");

      // MaxRank starts at the trusted rank and only grows until Clear restores it.
      m_Rank = MaxRank = trustedRank;

      // Runs before the flag checks, so an NZ state blanked here never enables State or
      // RestrictedState; the value is written back into the caller's address object.
      switch (m_InitialAddress.State)
      {
        case "NEW SOUTH WALES":
          m_InitialAddress.State = "NSW";
          break;
        case "SOUTH AUSTRALIA":
          m_InitialAddress.State = "SA";
          break;
        case "NZ":
        case "NZL":
        case "NEW ZEALAND":
          m_InitialAddress.State = "";
          break;
      }

      // With None, only the unconditional checks in AddResult apply.
      if (check == EnumAddrPart.None) return;
      if ((check & EnumAddrPart.StreetName) == EnumAddrPart.StreetName && !string.IsNullOrWhiteSpace(initialAddress.StreetName))
        this.m_Check |= EnumAddrPart.StreetName;
      if ((check & EnumAddrPart.Suburb) == EnumAddrPart.Suburb && !string.IsNullOrWhiteSpace(initialAddress.Suburb))
        this.m_Check |= EnumAddrPart.Suburb;
      if ((check & EnumAddrPart.PostCode) == EnumAddrPart.PostCode && !string.IsNullOrWhiteSpace(initialAddress.Postcode))
        this.m_Check |= EnumAddrPart.PostCode;
      if ((check & EnumAddrPart.State) == EnumAddrPart.State && !string.IsNullOrWhiteSpace(initialAddress.State))
        this.m_Check |= EnumAddrPart.State;
      if ((check & EnumAddrPart.RestrictedState) == EnumAddrPart.RestrictedState && !string.IsNullOrWhiteSpace(initialAddress.State))
        this.m_Check |= EnumAddrPart.RestrictedState;
      // Both fields are required because AddResult compares each of them directly when this flag
      // is set.
      if ((check & EnumAddrPart.RestrictedSuburbPostcode) == EnumAddrPart.RestrictedSuburbPostcode && !string.IsNullOrWhiteSpace(initialAddress.Suburb) && !string.IsNullOrWhiteSpace(initialAddress.Postcode))
        this.m_Check |= EnumAddrPart.RestrictedSuburbPostcode;
    }

    /// <summary>
    /// Empties both collections and restores MaxRank; the initial address and the checks are kept.
    /// </summary>
    public void Clear()
    {
      m_Results.Clear();
      m_GuessList.Clear();
      MaxRank = m_Rank;
    }

    /// <summary>
    /// True only strictly between 0 and 1: 0.5 counts as a partial match, while 0 (no match) and 1
    /// (full match) do not.
    /// </summary>
    private bool Applied(double matchQuality)
    {
      return matchQuality > 0 && matchQuality < 1;
    }

    /// <summary>
    /// For a MapAddressMatch, match quality is consulted only when Relevance is below 1, so with
    /// Relevance 1 the penalty always applies. Example: Relevance 0.9 with District 0.6 cancels a
    /// Suburb penalty, while Relevance 0.9 with District 0 and Subdistrict 0 does not.
    /// </summary>
    private void ApplyPenalty(IMapAddress address, AddressPartEnum part, int penalty)
    {
      if (!(address is MapAddressMatch addMatch))
      {
        address.Probability -= penalty;
        return;
      }

      var dqApplied = false;
      if (addMatch.Relevance < 1)
      {
        switch (part)
        {
          case AddressPartEnum.StreetNumber:
            if (Applied(addMatch.MatchQuality.HouseNumber) || Applied(addMatch.MatchQuality.Building))
            {
              dqApplied = true; // no penalty, because our streetnumber is correct (lower house relevance not the match issue)
            }

            break;

          case AddressPartEnum.StreetName:
          case AddressPartEnum.StreetType:
            // Any one street rank strictly between 0 and 1 is enough.
            if (addMatch.MatchQuality.Street != null && addMatch.MatchQuality.Street.Any(Applied))
            {
              dqApplied = true; // no penalty, because our streetname is correct (lower street relevance not the match issue)
            }
            break;

          case AddressPartEnum.Suburb:
            if (Applied(addMatch.MatchQuality.District) || Applied(addMatch.MatchQuality.Subdistrict))
            {
              dqApplied = true; // no penalty, because our suburb is correct (lower suburb relevance not the match issue)
            }

            break;

          case AddressPartEnum.Postcode:
            if (Applied(addMatch.MatchQuality.PostalCode))
            {
              dqApplied = true; // no penalty, first postcode is correct for sure (other postcodes don't relevant if first postcode is wrong)
            }

            break;

          case AddressPartEnum.State: //maybe it should never came here because we have RestrictedState flag
            if (Applied(addMatch.MatchQuality.State))
            {
              dqApplied = true; // no penalty, first State is correct for sure (other State don't relevant if first State is wrong)
            }

            break;
        }
      }

      if (!dqApplied) addMatch.Probability -= penalty;
    }

    /// <summary>
    /// Add result in array.
    /// </summary>
    /// <param name="address">Address to add. Actual class is IMapAddress, MapAddressMatch</param>
    public void AddResult(IMapAddress address)
    {
      if (address == null) return;

      // Passes if the candidate's number or street name contains the initial number, compared
      // ordinally and case-sensitively.
      if (!string.IsNullOrEmpty(m_InitialAddress.StreetNumber) && !address.StreetNumber.Contains(m_InitialAddress.StreetNumber) && !address.StreetName.Contains(m_InitialAddress.StreetNumber))
        ApplyPenalty(address, AddressPartEnum.StreetNumber, 1);

      // Passes when either street name contains the other, ignoring case; no street type is needed
      // for this check.
      if (!string.IsNullOrEmpty(m_InitialAddress.StreetName) && address.StreetName.IndexOf(m_InitialAddress.StreetName, StringComparison.CurrentCultureIgnoreCase) < 0 && m_InitialAddress.StreetName.IndexOf(address.StreetName, StringComparison.CurrentCultureIgnoreCase) < 0)
        ApplyPenalty(address, AddressPartEnum.StreetName, 5);

      // A street type found inside the candidate's street name also passes.
      if (!string.IsNullOrEmpty(m_InitialAddress.StreetType) && address.StreetType.IndexOf(m_InitialAddress.StreetType, StringComparison.CurrentCultureIgnoreCase) < 0 && address.StreetName.IndexOf(m_InitialAddress.StreetType, StringComparison.CurrentCultureIgnoreCase) < 0)
        ApplyPenalty(address, AddressPartEnum.StreetType, 1);

      // Costs m_Rank - 1 only when both postcode and suburb differ; with rank 95, a candidate at
      // 100 drops to 6 and stays out of m_Results.
      if ((m_Check & EnumAddrPart.RestrictedSuburbPostcode) == EnumAddrPart.RestrictedSuburbPostcode && !m_InitialAddress.Postcode.Equals(address.Postcode, StringComparison.CurrentCultureIgnoreCase) && !m_InitialAddress.Suburb.Equals(address.Suburb, StringComparison.CurrentCultureIgnoreCase))
        ApplyPenalty(address, AddressPartEnum.RestrictedSuburbPostcode, m_Rank - 1);

      // One-way containment both ways: initial "North Sydney" against candidate "Sydney" costs 5,
      // and a suburb sharing neither direction costs 6.
      if (!string.IsNullOrEmpty(m_InitialAddress.Suburb))
      {
        if (m_InitialAddress.Suburb.IndexOf(address.Suburb, StringComparison.CurrentCultureIgnoreCase) < 0)
          ApplyPenalty(address, AddressPartEnum.Suburb, 1);
        if (address.Suburb.IndexOf(m_InitialAddress.Suburb, StringComparison.CurrentCultureIgnoreCase) < 0)
          ApplyPenalty(address, AddressPartEnum.Suburb, 5);
      }

      // A wrong postcode costs 1, and 15 more when the candidate's suburb does not contain the
      // initial suburb.
      if (!string.IsNullOrEmpty(m_InitialAddress.Postcode) && !m_InitialAddress.Postcode.Equals(address.Postcode, StringComparison.CurrentCultureIgnoreCase))
      {
        ApplyPenalty(address, AddressPartEnum.Postcode, 1);
        if (!string.IsNullOrEmpty(m_InitialAddress.Suburb) && address.Suburb.IndexOf(m_InitialAddress.Suburb, StringComparison.CurrentCultureIgnoreCase) < 0)
          ApplyPenalty(address, AddressPartEnum.Postcode, 15);
      }

      // Ordinal, case-sensitive comparison against the normalized state; restricted mode costs
      // m_Rank - 1, otherwise 15.
      if (!string.IsNullOrEmpty(m_InitialAddress.State) && !m_InitialAddress.State.Equals(address.State))
      {
        if ((m_Check & EnumAddrPart.RestrictedState) == EnumAddrPart.RestrictedState)
          ApplyPenalty(address, AddressPartEnum.RestrictedState, m_Rank - 1);
        else
          ApplyPenalty(address, AddressPartEnum.State, 15);
      }

      // Recorded before the rank test, so the guess list includes rejected candidates.
      m_GuessList.Add(address);

      if (address.Probability < m_Rank) return;

      
      var key = new ClipperLib.DoublePoint(address);

      // An existing entry with an equal or higher probability is kept.
      if (m_Results.ContainsKey(key) && m_Results[key].Probability >= address.Probability) return;

      // Only stored candidates can raise MaxRank.
      MaxRank = Math.Max(MaxRank, address.Probability);

      m_Results[key] = address;
    }

    /// <summary>
    /// Add all items in the list
    /// </summary>
    public void AddResult(List<IMapAddress> result)
    {
      if (result == null) return;

      foreach (var item in result) AddResult(item);
    }

    /// <summary>
    /// Accepts a non-generic list and skips items that are not IMapAddress.
    /// </summary>
    public void AddResult(IList itemList)
    {
      if (itemList == null) return;

      foreach (var item in itemList)
      {
        if (item is IMapAddress address) this.AddResult(address);
      }
    }

    /// <summary>
    /// Returns a new list sorted by descending Probability; equal probabilities have no guaranteed
    /// order.
    /// </summary>
    public List<IMapAddress> GetResult()
    {
      var list = m_Results.Values.ToList();
      list.Sort((t1, t2) => t1.Probability > t2.Probability ? -1 : (t1.Probability < t2.Probability ? +1 : 0));
      return list;
    }

    /// <summary>
    /// Hands out the internal list, so caller changes affect this instance; rearrange sorts it in
    /// place.
    /// </summary>
    public List<IMapAddress> GetGuessList(bool rearrange = false)
    {
      if (rearrange)
      {
        m_GuessList.Sort((t1, t2) => t1.Probability > t2.Probability ? -1 : (t1.Probability < t2.Probability ? +1 : 0));
      }

      return m_GuessList;
    }

    /// <summary>
    /// StreetName is always requested, plus either RestrictedState or State and either
    /// RestrictedSuburbPostcode or Suburb; null parameters use DefaultParameters.
    /// </summary>
    public static AddressMatchHereMap CreateAddressMatchHereMap(IMapAddress address, int trustedRank = 95, ResolvingParametersEnum? parameters = null)
    {
      parameters ??= DefaultParameters;

      var stateRestricted = (parameters & ResolvingParametersEnum.RestrictedState) == ResolvingParametersEnum.RestrictedState;
      var suburbPostCodeRestricted = (parameters & ResolvingParametersEnum.RestrictedSuburbPostCode) == ResolvingParametersEnum.RestrictedSuburbPostCode;

      return new AddressMatchHereMap(address, EnumAddrPart.StreetName | (stateRestricted? EnumAddrPart.RestrictedState : EnumAddrPart.State) | (suburbPostCodeRestricted ? EnumAddrPart.RestrictedSuburbPostcode : EnumAddrPart.Suburb), trustedRank);
    }

    /// <summary>
    /// Returns null for null data, stores DefaultParameters into data.Parameters when it is null,
    /// and uses data.MinRank as the trusted rank.
    /// </summary>
    public static AddressMatchHereMap CreateAddressMatchHereMap(ResolverData data)
    {
      if (data == null) return null;

      data.Parameters ??= DefaultParameters;

      var stateRestricted = (data.Parameters & ResolvingParametersEnum.RestrictedState) == ResolvingParametersEnum.RestrictedState;
      var suburbPostCodeRestricted = (data.Parameters & ResolvingParametersEnum.RestrictedSuburbPostCode) == ResolvingParametersEnum.RestrictedSuburbPostCode;

      return new AddressMatchHereMap(data.Address, EnumAddrPart.StreetName | (stateRestricted ? EnumAddrPart.RestrictedState : EnumAddrPart.State) | (suburbPostCodeRestricted ? EnumAddrPart.RestrictedSuburbPostcode : EnumAddrPart.Suburb), data.MinRank);
    }

    public IMapAddress InitialAddress => m_InitialAddress;

    public int MaxRank { get; private set; }
    public int Count => m_Results.Count;
  }
}
