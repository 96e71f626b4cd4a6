using System;

// Path follower of a vehicle or a walking person (CarControl, PeopleControl): PathPosition on CarWaypoints.
[Serializable]
public class CarPosition : PathPosition
{
    public virtual bool calcTrack(bool isStart, float startOffset, CarWaypoint from, float endOffset, CarWaypoint to, CarWaypoint after)
    {
        return to != null && setTrack(isStart, startOffset, from.transform, from.Speed, endOffset, to.transform, to.Speed);
    }
}
