/*
 * Normalizes an entered address and scores three candidates against it with AddressMatchHereMap.
 * It prints the candidates GetResult keeps, then checks two points against a rectangular geofence
 * and prints the great-circle length of a MapLink in metres.
 */
using System;
using System.Collections.Generic;
using RaldaNo.TelreVio;

// A caller resolving an entered address against geocoder candidates, then asking a geofence and a link.
var data = new ResolverData
{
    Address = new MapAddress { StreetNumber = "12", StreetName = "Main", StreetType = "St", Suburb = "Richmond", State = "VIC", Postcode = "3121" },
    MinRank = 95
};
// Runs before CreateAddressMatchHereMap, so the match is built from the normalized address.
data.Normalize();
Console.WriteLine($"Entered: {data}");

var match = AddressMatchHereMap.CreateAddressMatchHereMap(data);
// The second candidate differs only in street type, the third in state and postcode; AddResult
// rewrites each one's Probability.
match.AddResult(new List<IMapAddress>
{
    new MapAddressMatch { StreetNumber = "12", StreetName = "MAIN", StreetType = "ST", Suburb = "RICHMOND", State = "VIC", Postcode = "3121", Latitude = -37.8183, Longitude = 145.0018, Probability = 100, MatchQuality = new MapAddressMatchQualityType() },
    new MapAddressMatch { StreetNumber = "12", StreetName = "MAIN", StreetType = "RD", Suburb = "RICHMOND", State = "VIC", Postcode = "3121", Latitude = -37.8200, Longitude = 145.0050, Probability = 100, MatchQuality = new MapAddressMatchQualityType() },
    new MapAddressMatch { StreetNumber = "12", StreetName = "MAIN", StreetType = "ST", Suburb = "RICHMOND", State = "TAS", Postcode = "7025", Latitude = -42.7350, Longitude = 147.4380, Probability = 100, MatchQuality = new MapAddressMatchQualityType() }
});
foreach (var address in match.GetResult())
    Console.WriteLine($"  [{address.Probability}] {address}");

var fence = new MapGeofenceData();
fence.Init("POLYGON ((144.9 -37.9, 145.1 -37.9, 145.1 -37.7, 144.9 -37.7))");
Console.WriteLine("Geofence:");
// PointInGeofence takes latitude first; Richmond lies inside the ring, Hobart far south of it.
Console.WriteLine($"  holds Richmond: {fence.PointInGeofence(-37.8183, 145.0018)}");
Console.WriteLine($"  holds Hobart:  {fence.PointInGeofence(-42.8821, 147.3272)}");

var link = new MapLink(new MapLocation(-37.8136, 144.9631), new MapLocation(-33.8688, 151.2093));
Console.WriteLine($"Melbourne to Sydney: {link.Distance:0} m");
