/*
 * Scores candidate addresses against an initial address and keeps those whose probability stays at
 * or above a trusted rank. The constructor normalizes the initial state and keeps only the
 * requested checks the initial address has data for. AddResult subtracts a penalty from a
 * candidate's Probability for each mismatched part, and ApplyPenalty decides whether a
 * MapAddressMatch's own match quality cancels that penalty. Every scored candidate is appended to
 * a guess list, while only candidates reaching the rank enter a point-keyed result map in which
 * the higher probability wins. Clear resets both collections and MaxRank so the same instance can
 * score a new batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaldaNo.TelreVio
{
  public class AddressMatch : IAddressMatch
  {
    /// <summary>
    /// Read by CreateAddressMatch when no parameters are passed; because it is settable, changing
    /// it affects every later call that relies on the default.
    /// </summary>
    public static ResolvingParametersEnum DefaultParameters { get; set; } = ResolvingParametersEnum.RestrictedSuburbPostCode | ResolvingParametersEnum.RestrictedState;
    
    /// <summary>
    /// Selects the match-quality test in ApplyPenalty; RestrictedSuburbPostcode and RestrictedState
    /// have no case there, so those penalties are never cancelled.
    /// </summary>
    private enum AddressPartEnum
    {
      StreetNumber,
      StreetName,
      StreetType,
      RestrictedSuburbPostcode,
      Suburb,
      Postcode,
      RestrictedState,
      State
    }

    /// <summary>
    /// Holds only the requested checks the initial address has data for; AddResult reads the
    /// RestrictedSuburbPostcode and RestrictedState bits.
    /// </summary>
    EnumAddrPart m_Check;
    /// <summary>
    /// Trusted rank: the threshold for entering m_Results and the base of the restricted penalties
    /// (m_Rank - 1).
    /// </summary>
    private readonly int m_Rank;
    /// <summary>
    /// Accepted candidates keyed by point; each key holds only the highest-probability candidate
    /// seen for it.
    /// </summary>
    private readonly Dictionary<ClipperLib.DoublePoint, IMapAddress> m_Results = new Dictionary<ClipperLib.DoublePoint, IMapAddress>();
    /// <summary>
    /// Every scored candidate, in the order it was added, whatever its probability.
    /// </summary>
    private readonly List<IMapAddress> m_GuessList = new List<IMapAddress>(20);

    /// <summary>
    /// Fill in all data before caling AddResult()
    /// But you can modify initialAddress StreetNumber
    /// </summary>
    public AddressMatch(IMapAddress initialAddress, EnumAddrPart check = EnumAddrPart.None, int trustedRank = 95)
    {
      InitialAddress = initialAddress ?? throw new ArgumentNullException("InitialAddress must not be null");
      
      // MaxRank starts at the trusted rank and only grows, so it never reports less than m_Rank.
      m_Rank = MaxRank = trustedRank;

      // Normalization runs before the flag checks below, so an NZ state, blanked here, never
      // enables State or RestrictedState; the new value is written back through InitialAddress,
      // the object the caller passed in.
      switch (InitialAddress.State)
      {
        case "NEW SOUTH WALES":
          InitialAddress.State = "NSW";
          break;
        case "SOUTH AUSTRALIA":
          InitialAddress.State = "SA";
          break;
        case "NZ":
        case "NZL":
        case "NEW ZEALAND":
          InitialAddress.State = "";
          break;
      }

      // With None, m_Check stays empty and only the unconditional checks in AddResult apply.
      if (check == EnumAddrPart.None) return;
      if ((check & EnumAddrPart.StreetName) == EnumAddrPart.StreetName && !string.IsNullOrWhiteSpace(initialAddress.StreetName))
        this.m_Check |= EnumAddrPart.StreetName;
      if ((check & EnumAddrPart.StreetType) == EnumAddrPart.StreetType && !string.IsNullOrWhiteSpace(initialAddress.StreetType))
        this.m_Check |= EnumAddrPart.StreetType;
      if ((check & EnumAddrPart.Suburb) == EnumAddrPart.Suburb && !string.IsNullOrWhiteSpace(initialAddress.Suburb))
        this.m_Check |= EnumAddrPart.Suburb;
      if ((check & EnumAddrPart.PostCode) == EnumAddrPart.PostCode && !string.IsNullOrWhiteSpace(initialAddress.Postcode))
        this.m_Check |= EnumAddrPart.PostCode;
      if ((check & EnumAddrPart.State) == EnumAddrPart.State && !string.IsNullOrWhiteSpace(initialAddress.State))
        this.m_Check |= EnumAddrPart.State;
      if ((check & EnumAddrPart.RestrictedState) == EnumAddrPart.RestrictedState && !string.IsNullOrWhiteSpace(initialAddress.State))
        this.m_Check |= EnumAddrPart.RestrictedState;
      // The restricted suburb/postcode check needs both fields because AddResult compares each of
      // them directly.
      if ((check & EnumAddrPart.RestrictedSuburbPostcode) == EnumAddrPart.RestrictedSuburbPostcode && !string.IsNullOrWhiteSpace(initialAddress.Suburb) && !string.IsNullOrWhiteSpace(initialAddress.Postcode))
        this.m_Check |= EnumAddrPart.RestrictedSuburbPostcode;
    }

    /// <summary>
    /// Empties both collections and restores MaxRank; InitialAddress and the checks stay as they
    /// were built.
    /// </summary>
    public void Clear()
    {
      m_Results.Clear();
      m_GuessList.Clear();
      MaxRank = m_Rank;
    }

    /// <summary>
    /// Subtracts penalty from Probability, unless the address is a MapAddressMatch whose match
    /// quality for this part shows a partial match. Example for StreetNumber: Relevance 0.8 with
    /// HouseNumber 0 gives true and 0 &lt; 1, so no penalty; Relevance 1 with HouseNumber 0 and
    /// Building 0 fails both tests, so the penalty applies.
    /// </summary>
    private void ApplyPenalty(IMapAddress address, AddressPartEnum part, int penalty)
    {
      if (!(address is MapAddressMatch addMatch))
      {
        address.Probability -= penalty;
        return;
      }

      var dqApplied = false;
      switch (part)
      {
        case AddressPartEnum.StreetNumber:
          if (((addMatch.Relevance < 1 || addMatch.MatchQuality.HouseNumber > 0) && addMatch.MatchQuality.HouseNumber < 1) ||
              (addMatch.MatchQuality.Building > 0 && addMatch.MatchQuality.Building < 1))
          {
            dqApplied = true; // no penalty, because our streetnumber is correct (lower house relevance not the match issue)
          }

          break;

        case AddressPartEnum.StreetName:
        case AddressPartEnum.StreetType:
          // Cancelled when any street rank is below 1 and either the overall relevance is below 1
          // or that rank is above 0.
          if (addMatch.MatchQuality.Street != null && addMatch.MatchQuality.Street.Any(
                rank => (addMatch.Relevance < 1 || rank > 0) && rank < 1))
          {
            dqApplied = true;
          }

          break;

        case AddressPartEnum.Suburb:
          if (((addMatch.Relevance < 1 || addMatch.MatchQuality.District > 0) && addMatch.MatchQuality.District < 1) ||
              (addMatch.MatchQuality.Subdistrict > 0 && addMatch.MatchQuality.Subdistrict < 1))
          {
            dqApplied = true;
          }

          break;

        case AddressPartEnum.Postcode:
          if ((addMatch.Relevance < 1 || addMatch.MatchQuality.PostalCode > 0) &&
              addMatch.MatchQuality.PostalCode < 1)
          {
            dqApplied =
              true; // no penalty, first postcode is correct for sure (other postcodes don't relevant if first postcode is wrong)
          }

          break;

        case AddressPartEnum.State: //maybe it should never came here because we have RestrictedState flag
          if ((addMatch.Relevance < 1 || addMatch.MatchQuality.State > 0) &&
              addMatch.MatchQuality.State < 1)
          {
            dqApplied =
              true; // no penalty, first State is correct for sure (other State don't relevant if first State is wrong)
          }

          break;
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


      // The candidate passes if its number or its street name contains the initial number, using
      // an ordinal, case-sensitive Contains.
      if (!string.IsNullOrEmpty(InitialAddress.StreetNumber) && !address.StreetNumber.Contains(InitialAddress.StreetNumber) && !address.StreetName.Contains(InitialAddress.StreetNumber))
        ApplyPenalty(address, AddressPartEnum.StreetNumber, 1);

      // Street names pass when either contains the other, ignoring case; this check runs only when
      // the initial address also has a street type.
      if (!string.IsNullOrEmpty(InitialAddress.StreetName) && !string.IsNullOrEmpty(InitialAddress.StreetType) && address.StreetName.IndexOf(InitialAddress.StreetName, StringComparison.CurrentCultureIgnoreCase) < 0 && InitialAddress.StreetName.IndexOf(address.StreetName, StringComparison.CurrentCultureIgnoreCase) < 0)
        ApplyPenalty(address, AddressPartEnum.StreetName, 5);

      if (!string.IsNullOrEmpty(InitialAddress.StreetType) && address.StreetType.IndexOf(InitialAddress.StreetType, StringComparison.CurrentCultureIgnoreCase) < 0 && address.StreetName.IndexOf(InitialAddress.StreetType, StringComparison.CurrentCultureIgnoreCase) < 0)
        ApplyPenalty(address, AddressPartEnum.StreetType, 1);

      // Costs m_Rank - 1 only when postcode and suburb both differ exactly; with rank 95, a
      // candidate at 100 falls to 6 and cannot reach m_Results.
      if ((m_Check & EnumAddrPart.RestrictedSuburbPostcode) == EnumAddrPart.RestrictedSuburbPostcode && !InitialAddress.Postcode.Equals(address.Postcode, StringComparison.CurrentCultureIgnoreCase) && !InitialAddress.Suburb.Equals(address.Suburb, StringComparison.CurrentCultureIgnoreCase))
        ApplyPenalty(address, AddressPartEnum.RestrictedSuburbPostcode, m_Rank - 1);

      // Two one-way containment tests: with initial "North Sydney" and candidate "Sydney", the
      // first passes and the second costs 5; when neither contains the other, the candidate loses
      // 6.
      if (!string.IsNullOrEmpty(InitialAddress.Suburb))
      {
        if (InitialAddress.Suburb.IndexOf(address.Suburb, StringComparison.CurrentCultureIgnoreCase) < 0)
          ApplyPenalty(address, AddressPartEnum.Suburb, 1);
        if (address.Suburb.IndexOf(InitialAddress.Suburb, StringComparison.CurrentCultureIgnoreCase) < 0)
          ApplyPenalty(address, AddressPartEnum.Suburb, 5);
      }

      // A wrong postcode costs 1, or 16 in total when the candidate's suburb also lacks the
      // initial suburb.
      if (!string.IsNullOrEmpty(InitialAddress.Postcode) && !InitialAddress.Postcode.Equals(address.Postcode, StringComparison.CurrentCultureIgnoreCase))
      {
        ApplyPenalty(address, AddressPartEnum.Postcode, 1);
        if (!string.IsNullOrEmpty(InitialAddress.Suburb) && address.Suburb.IndexOf(InitialAddress.Suburb, StringComparison.CurrentCultureIgnoreCase) < 0)
          ApplyPenalty(address, AddressPartEnum.Postcode, 15);
      }

      // The state comparison is ordinal and case-sensitive and relies on the constructor's
      // normalization; restricted mode costs m_Rank - 1, otherwise 15.
      if (!string.IsNullOrEmpty(InitialAddress.State) && !InitialAddress.State.Equals(address.State))
      {
        if ((m_Check & EnumAddrPart.RestrictedState) == EnumAddrPart.RestrictedState)
          ApplyPenalty(address, AddressPartEnum.RestrictedState, m_Rank - 1);
        else
          ApplyPenalty(address, AddressPartEnum.State, 15);
      }

      // Added before the rank test, so GetGuessList also shows candidates that were rejected.
      m_GuessList.Add(address);

      if (address.Probability < m_Rank) return;


      var key = new ClipperLib.DoublePoint(address);

      // On an equal probability the earlier candidate stays.
      if (m_Results.ContainsKey(key) && m_Results[key].Probability >= address.Probability) return;

      // MaxRank moves only for candidates that are stored.
      MaxRank = Math.Max(MaxRank, address.Probability);

      m_Results[key] = address;
      

    }

    /// <summary>
    /// Add all items in the list
    /// </summary>
    public void AddResult(List<IMapAddress> result)
    {
      if (result == null) return;

      foreach (var item in result)
      {
        AddResult(item);
      }
    }

    /// <summary>
    /// Returns a new list ordered by descending Probability; List.Sort is not stable, so equal
    /// probabilities may appear in any order.
    /// </summary>
    public List<IMapAddress> GetResult()
    {
      var list = m_Results.Values.ToList();
      list.Sort((t1, t2) => t1.Probability > t2.Probability ? -1 : (t1.Probability < t2.Probability ? +1 : 0));
      return list;
    }

    /// <summary>
    /// Returns the internal list itself, so changes made by the caller alter this instance's guess
    /// list; rearrange sorts it in place by descending Probability.
    /// </summary>
    public List<IMapAddress> GetGuessList(bool rearrange = false)
    {
      if (rearrange)
      {
        m_GuessList.Sort((t1, t2) => t1.Probability > t2.Probability ? -1 : (t1.Probability < t2.Probability ? +1 : 0));
      }

      return m_GuessList;
    }
    
    public IMapAddress InitialAddress { get; }

    public int MaxRank { get; private set; }

    public int Count => m_Results.Count;



    /// <summary>
    /// Builds the check mask from parameters: StreetName always, RestrictedState or State, and
    /// RestrictedSuburbPostcode or Suburb; null parameters fall back to DefaultParameters.
    /// </summary>
    public static AddressMatch CreateAddressMatch(IMapAddress address, int trustedRank = 95, ResolvingParametersEnum? parameters = null)
    {
      parameters ??= DefaultParameters;

      var stateRestricted = (parameters & ResolvingParametersEnum.RestrictedState) == ResolvingParametersEnum.RestrictedState;
      var suburbPostCodeRestricted = (parameters & ResolvingParametersEnum.RestrictedSuburbPostCode) == ResolvingParametersEnum.RestrictedSuburbPostCode;

      return new AddressMatch(address, EnumAddrPart.StreetName | (stateRestricted? EnumAddrPart.RestrictedState : EnumAddrPart.State) | (suburbPostCodeRestricted ? EnumAddrPart.RestrictedSuburbPostcode : EnumAddrPart.Suburb), trustedRank);
    }

  }
}
