/*
 * Tests AddressMatch and AddressMatchHereMap by feeding candidates through AddResult and checking
 * the Probability each is rewritten to. They also check which candidates GetResult keeps against
 * the minimum rank, and what GetGuessList, MaxRank, Count and Clear report. Candidates are placed
 * at distinct positions unless a test wants them to compete, because candidates at one position
 * replace each other.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace RaldaNo.TelreVio.Tests
{
    public class AddressMatchTests
    {
        /// <summary>
        /// All parts are upper case and equal to the Candidate defaults, so a candidate differs
        /// only where a test passes another value.
        /// </summary>
        private static MapAddress Entered() => new MapAddress { StreetNumber = "12", StreetName = "MAIN", StreetType = "ST", Suburb = "RICHMOND", State = "VIC", Postcode = "3121" };

        /// <summary>
        /// position goes into both latitude and longitude, so distinct values give distinct
        /// locations; Probability starts at 100, so any drop comes from the match.
        /// </summary>
        private static MapAddress Candidate(double position, string streetType = "ST", string suburb = "RICHMOND", string postcode = "3121", string state = "VIC", string streetName = "MAIN", string number = "12")
        {
            return new MapAddress { StreetNumber = number, StreetName = streetName, StreetType = streetType, Suburb = suburb, Postcode = postcode, State = state, Latitude = position, Longitude = position, Probability = 100 };
        }

        /// <summary>
        /// House number 14 differs from the entered 12; only relevance and the house-number quality
        /// vary between cases.
        /// </summary>
        private static MapAddressMatch Quality(double relevance, double houseNumber) => new MapAddressMatch
        {
            StreetNumber = "14", StreetName = "MAIN", StreetType = "ST", Suburb = "RICHMOND", Postcode = "3121", State = "VIC", Latitude = 1, Longitude = 1, Probability = 100,
            Relevance = relevance, MatchQuality = new MapAddressMatchQualityType { HouseNumber = houseNumber }
        };

        [Fact]
        public void AddressMatch_ScoresCandidatesAndKeepsTrustedOnes()
        {
            var match = AddressMatch.CreateAddressMatch(Entered(), 95, ResolvingParametersEnum.RestrictedSuburbPostCode | ResolvingParametersEnum.RestrictedState);
            var exact = Candidate(1);
            var otherType = Candidate(2, streetType: "RD");
            var otherPlace = Candidate(3, suburb: "HAWTHORN", postcode: "3122");

            // The input order is otherType, exact, otherPlace; the assertions below show the order
            // the match produces.
            match.AddResult(new List<IMapAddress> { otherType, exact, otherPlace });

            // GetResult orders by probability, 100 before 99; otherPlace, with a different suburb
            // and postcode, falls below 95 and is left out.
            Assert.Equal(new IMapAddress[] { exact, otherType }, match.GetResult());
            Assert.Equal(99, otherType.Probability);
            Assert.True(otherPlace.Probability < 95);
            // With true the guess list holds every candidate, including the rejected one, sorted
            // by probability.
            Assert.Equal(new IMapAddress[] { exact, otherType, otherPlace }, match.GetGuessList(true));
            Assert.Equal(100, match.MaxRank);
            // Count counts only the kept results, 2 of 3.
            Assert.Equal(2, match.Count);

            match.Clear();
            Assert.Equal(0, match.Count);
            // After Clear, MaxRank falls back to the minimum rank.
            Assert.Equal(95, match.MaxRank);
            Assert.Empty(match.GetGuessList());
        }

        [Fact]
        public void AddressMatch_RestrictedRulesPushCandidatesBelowTheTrustedRank()
        {
            var restricted = AddressMatch.CreateAddressMatch(Entered(), 80);
            var plain = AddressMatch.CreateAddressMatch(Entered(), 80, ResolvingParametersEnum.RestrictedSuburbPostCode);
            var restrictedState = Candidate(1, state: "NSW");
            var plainState = Candidate(1, state: "NSW");

            restricted.AddResult(restrictedState);
            plain.AddResult(plainState);

            // Without parameters the factory gives a different state 21, far below 80; passing
            // only RestrictedSuburbPostCode gives 85, which is still kept.
            Assert.Equal(21, restrictedState.Probability);
            Assert.Empty(restricted.GetResult());
            Assert.Single(restricted.GetGuessList());
            Assert.Equal(85, plainState.Probability);
            Assert.Single(plain.GetResult());

            // Only both suburb and postcode differing triggers the restricted rule.
            var suburbOnly = new AddressMatch(Entered(), EnumAddrPart.RestrictedSuburbPostcode);
            var otherPostcode = Candidate(1, postcode: "3122");
            suburbOnly.AddResult(otherPostcode);
            // A postcode change alone costs one point, as a street type change does above.
            Assert.Equal(99, otherPostcode.Probability);
        }

        [Fact]
        public void AddressMatch_SuburbStreetAndStateRules()
        {
            var entered = new MapAddress { StreetName = "MAIN", Suburb = "NORTH RYDE", Postcode = "2113", State = "NEW SOUTH WALES" };
            // Street name, suburb and state are checked; the entered address has no street type.
            var match = new AddressMatch(entered, EnumAddrPart.StreetName | EnumAddrPart.Suburb | EnumAddrPart.State);
            var shorterSuburb = Candidate(1, suburb: "RYDE", postcode: "2113", state: "NSW", streetName: "HIGH");
            var otherPostcode = Candidate(2, suburb: "MACQUARIE PARK", postcode: "2114", state: "NSW");

            match.AddResult(shorterSuburb);
            match.AddResult(otherPostcode);

            // The state was shortened in place; the street name is not checked without a type.
            Assert.Equal("NSW", entered.State);
            // RYDE is accepted for NORTH RYDE at the same postcode with a 5-point drop, and the
            // street name HIGH is ignored.
            Assert.Equal(95, shorterSuburb.Probability);
            Assert.Equal(78, otherPostcode.Probability);
            Assert.Equal(new IMapAddress[] { shorterSuburb }, match.GetResult());

            // With state NZ the entered state is not held against the candidate, so AUK keeps 100.
            var newZealand = new AddressMatch(new MapAddress { State = "NZ" }, EnumAddrPart.State);
            var anyState = Candidate(1, state: "AUK");
            newZealand.AddResult(anyState);
            Assert.Equal(100, anyState.Probability);
        }

        [Fact]
        public void AddressMatch_KeepsTheMoreProbableCandidateAtOnePosition()
        {
            var match = AddressMatch.CreateAddressMatch(Entered());
            var first = Candidate(1, streetType: "RD");
            var better = Candidate(1);
            var tie = Candidate(1);

            match.AddResult(first);
            match.AddResult(better);
            match.AddResult(tie);
            // A null candidate is ignored; the guess list below counts only the three real ones.
            match.AddResult((IMapAddress)null);

            // better replaces first, which scored lower with RD; tie, at equal probability, does
            // not replace better.
            Assert.Same(better, match.GetResult().Single());
            Assert.Equal(3, match.GetGuessList().Count);
        }

        [Fact]
        public void QualityExemptions_DifferBetweenTheTwoClassesAtFullRelevance()
        {
            // Each tuple holds relevance, house-number quality, and the expected AddressMatch and
            // AddressMatchHereMap probability; the classes disagree only in the first and third
            // rows.
            var cases = new (double relevance, double house, int plain, int here)[] { (1d, 0.5, 100, 99), (1d, 0d, 99, 99), (0.9, 0d, 100, 99), (0.9, 0.5, 100, 100), (0.9, 1d, 99, 99) };
            foreach (var c in cases)
            {
                // Two separate objects are needed because AddResult rewrites Probability on the
                // instance it is given.
                var plain = Quality(c.relevance, c.house);
                var here = Quality(c.relevance, c.house);

                // A fresh matcher per case keeps candidates from earlier cases, all at position 1,
                // from competing.
                new AddressMatch(Entered()).AddResult(plain);
                new AddressMatchHereMap(Entered()).AddResult(here);

                Assert.Equal(c.plain, plain.Probability);
                Assert.Equal(c.here, here.Probability);
            }
        }

        [Fact]
        public void AddressMatchHereMap_FromResolverData()
        {
            var data = new ResolverData { Address = new MapAddress { StreetName = "MAIN", Suburb = "RICHMOND", Postcode = "3121", State = "VIC" }, MinRank = 90 };
            var match = AddressMatchHereMap.CreateAddressMatchHereMap(data);
            var otherStreet = Candidate(1, streetName: "HIGH");
            var otherState = Candidate(2, state: "TAS");

            // The string in the list is skipped, so the guess list holds only the two addresses.
            match.AddResult(new ArrayList { "not an address", otherStreet, otherState });

            Assert.Equal(AddressMatchHereMap.DefaultParameters, data.Parameters);
            Assert.Same(data.Address, match.InitialAddress);
            Assert.Equal(95, otherStreet.Probability);
            Assert.Equal(11, otherState.Probability);
            // With MinRank 90 the street-name mismatch at 95 is kept, and the state mismatch at 11
            // is not.
            Assert.Equal(new IMapAddress[] { otherStreet }, match.GetResult());
            Assert.Equal(2, match.GetGuessList().Count);
            Assert.Null(AddressMatchHereMap.CreateAddressMatchHereMap((ResolverData)null));
        }

        [Fact]
        public void AddressMatchHereMap_PlainStateRuleAndSortedGuesses()
        {
            var match = AddressMatchHereMap.CreateAddressMatchHereMap(Entered(), 80, ResolvingParametersEnum.RestrictedSuburbPostCode);
            var otherState = Candidate(1, state: "NSW");
            var otherPlace = Candidate(2, suburb: "HAWTHORN", postcode: "3122");

            match.AddResult(new List<IMapAddress> { otherPlace, otherState });

            // The plain state rule gives 85 here, the same as AddressMatch gives with these
            // parameters.
            Assert.Equal(85, otherState.Probability);
            Assert.Equal(new IMapAddress[] { otherState }, match.GetResult());
            Assert.Equal(new IMapAddress[] { otherState, otherPlace }, match.GetGuessList(true));
            // MaxRank reports the best kept probability, 85, above the minimum rank of 80.
            Assert.Equal(85, match.MaxRank);
        }
    }
}
