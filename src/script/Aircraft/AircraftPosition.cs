using System;

// Path follower of an aircraft: PathPosition on AirportWaypoints, with a pitch that rises while above the lowest point seen and eases back to the base pitch on the ground.
[Serializable]
public class AircraftPosition : PathPosition
{
	public float pitch;
	private float basePitch, ground = float.MaxValue;

	public virtual void setPitch(float newPitch)
	{
		basePitch = newPitch;
	}

	public virtual bool calcTrack(AirportWaypoint from, float endOffset, AirportWaypoint to, AirportWaypoint after)
	{
		return calcTrack(false, 0, from, endOffset, to, after);
	}

	public virtual bool calcTrack(bool isStart, float startOffset, AirportWaypoint from, float endOffset, AirportWaypoint to, AirportWaypoint after)
	{
		if (to == null) return false;
		ground = Math.Min(ground, Math.Min(from.transform.position.y, to.transform.position.y));
		if (after != null) ground = Math.Min(ground, after.transform.position.y);
		return setTrack(isStart, startOffset, from.transform, from.Speed, endOffset, to.transform, to.Speed);
	}

	public override bool advance(float deltaTime, float speed)
	{
		float target = position.y > ground + 0.1f ? basePitch + 5 : basePitch;
		pitch = pitch < target ? Math.Min(pitch + 3 * deltaTime, target) : Math.Max(pitch - 3 * deltaTime, target);
		return base.advance(deltaTime, speed);
	}
}
