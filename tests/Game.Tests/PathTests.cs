/*
 * Builds small waypoint routes in code and checks that a car, a landing aircraft and a staff
 * vehicle follow them to the END point. It also checks that the position helpers compute a leg
 * between two points. Route writes Speed, pointFunction and Next through dynamic, so one builder
 * serves both CarWaypoint and AirportWaypoint.
 */
using UnityEngine;
using Xunit;

// Vehicles, aircraft and service vehicles following small waypoint routes built here.
public class PathTests : GameTest
{
    // A route through the points, each leading to the next; the last one is an END point with an empty Next slot.
    static T[] Route<T>(float[] speeds, params Vector3[] at) where T : Component
    {
        var route = new T[at.Length];
        // Walks backwards so that route[i + 1] already exists when point i links to it; a forward
        // loop would leave every Next slot empty.
        for (int i = at.Length - 1; i >= 0; i--)
        {
            route[i] = Make<T>("Point" + i);
            route[i].transform.position = at[i];
            // dynamic reaches Speed, pointFunction and Next, which the Component constraint alone
            // does not expose.
            dynamic point = route[i];
            point.Speed = speeds[i];
            point.pointFunction = i == at.Length - 1 ? "END" : string.Empty;
            // A typed one-slot array of T, so Next receives a T[] rather than an object[]; on the
            // last point the slot stays null.
            var next = System.Array.CreateInstance(typeof(T), 1);
            if (i + 1 < at.Length) next.SetValue(route[i + 1], 0);
            point.Next = (dynamic)next;
        }
        return route;
    }

    /// <summary>
    /// Three points at speed 5: 10 along x, then 20 along z, 30 in all, ending at (10, 0, 20).
    /// </summary>
    static CarWaypoint[] CarRoute() => Route<CarWaypoint>(new[] { 5f, 5f, 5f }, Vector3.zero, new Vector3(10, 0, 0), new Vector3(10, 0, 20));

    /// <summary>
    /// Compares within 0.001, so small float differences in the movement do not fail the test.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"{expected} != {actual}");

    [Fact]
    public void VehicleDrivesToTheLastPointAndEnds()
    {
        var car = Make<CarControl>("Car");
        car.carStart(CarRoute()[0]);
        Engine.Run(2);
        Assert.False(car.killMe);
        // Two seconds in, the car is still on the first 10-long leg along x and is past its
        // midpoint.
        Assert.InRange(car.transform.position.x, 5, 10);
        Engine.Run(5);
        Assert.True(car.killMe);
        // The expected y is the car's altTilt offset, not the route's 0.
        Near(new Vector3(10, car.altTilt, 20), car.transform.position);
        Engine.Run(1);
        Near(new Vector3(10, car.altTilt, 20), car.transform.position);
    }

    [Fact]
    public void AircraftLandsAlongItsPointsAndStopsAtTheEnd()
    {
        var route = Route<AirportWaypoint>(new[] { 40f, 20f, 10f }, new Vector3(0, 30, -300), Vector3.zero, new Vector3(0, 0, 100));
        var livery = Make<AircraftLiveries>();
        livery.Textures = new LiveryTexture[0];
        var aircraft = Make<AircraftControl>("Aircraft");
        aircraft.StartPoint = new[] { route[0] };
        aircraft.create(livery, 0, 0, "UA123", 0, 0, string.Empty, string.Empty);
        aircraft.flightStart(0, 0, false, false);
        Engine.Run(5);
        Assert.True(aircraft.onFlight);
        Assert.InRange(aircraft.transform.position.y, 5, 25);
        // Unity reports eulerAngles in 0–360, so a negative pitch shows up as a value above 180.
        Assert.True(aircraft.transform.eulerAngles.x < 0 || aircraft.transform.eulerAngles.x > 180);
        Engine.Run(20);
        Assert.False(aircraft.onFlight);
        Assert.Equal(15, aircraft.aircraftStatus);
        Near(new Vector3(0, aircraft.altTilt, 100), aircraft.transform.position);
        Assert.Equal(0, aircraft.transform.eulerAngles.x, 3);
    }

    [Fact]
    public void StaffVehicleIsAliveUntilItsDriveEnds()
    {
        // The prefab is registered under Aircraft/Staff/ plus the staff object's name, FuelTruck,
        // before carStart is called.
        Resources.Register("Aircraft/Staff/FuelTruck", Make<CarControl>("FuelTruck").gameObject);
        var staff = Make<AircraftStaff>("FuelTruck");
        staff.startWaypoint = CarRoute();
        staff.carStart(0, 0, 0, "A320", 0);
        Assert.True(staff.isAlive());
        Engine.Run(3);
        Assert.True(staff.isAlive());
        Engine.Run(4);
        Assert.False(staff.isAlive());
    }

    [Fact]
    public void CalcTrackFailsOnlyWithoutANextPoint()
    {
        var cars = CarRoute();
        var airport = Route<AirportWaypoint>(new[] { 5f, 5f }, Vector3.zero, new Vector3(0, 0, 10));
        Assert.True(new CarPosition().calcTrack(true, 0, cars[0], 0, cars[1], cars[2]));
        Assert.False(new CarPosition().calcTrack(true, 0, cars[2], 0, null, null));
        Assert.True(new AircraftPosition().calcTrack(airport[0], 0, airport[1], null));
        Assert.False(new AircraftPosition().calcTrack(airport[1], 0, null, null));
    }

    [Fact]
    public void LegStartsAndStopsShortByTheOffsets()
    {
        var route = Route<AirportWaypoint>(new[] { 10f, 10f }, Vector3.zero, new Vector3(0, 0, 50));
        var position = new AircraftPosition();
        // Start offset 10 and end offset 8 on the 50-long leg: the position begins at z = 10 and
        // should stop at 50 − 8 = 42.
        position.calcTrack(true, 10, route[0], 8, route[1], null);
        Near(new Vector3(0, 0, 10), position.position);
        // advance returns false once the leg's end is reached, so the loop just steps until then.
        while (position.advance(0.1f, position.speed)) { }
        Near(new Vector3(0, 0, 42), position.position);
    }
}
