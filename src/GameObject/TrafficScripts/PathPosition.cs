/*
 * Moves a point along a straight leg from one waypoint toward another. setTrack fixes the end
 * point and speeds. Each advance steps position toward the end and blends speed from the start
 * speed to the end speed by the share of distance left. A new position is taken from the first
 * waypoint only when isStart is set; otherwise the leg continues from the current position.
 */
using System;
using UnityEngine;

// Path follower shared by CarPosition and AircraftPosition: one leg between two waypoints, the speed going from the first one's Speed to the second one's.
[Serializable]
public class PathPosition
{
    public float speed;
    public Vector3 position, lastPosition;
    private Vector3 end;
    private float startSpeed, endSpeed, length;

    protected bool setTrack(bool isStart, float startOffset, Transform from, float fromSpeed, float endOffset, Transform to, float toSpeed)
    {
        Vector3 direction = (to.position - from.position) * (1 / Vector3.Distance(from.position, to.position));
        if (isStart)
        {
            position = from.position + direction * startOffset;
            lastPosition = position;
        }
        end = to.position - direction * endOffset;
        length = Vector3.Distance(position, end);
        startSpeed = fromSpeed;
        endSpeed = toSpeed;
        speed = fromSpeed;
        return true;
    }

    public virtual bool advance(float deltaTime, float speed)
    {
        lastPosition = position;
        float left = Vector3.Distance(position, end);
        if (left == 0) return false;
        float step = speed * deltaTime;
        position = step < left ? position + (end - position) * (step / left) : end;
        // With a start speed of 10, an end speed of 4 and half the length left, speed is 4 + 6 ×
        // 0.5 = 7.
        this.speed = endSpeed + (startSpeed - endSpeed) * Vector3.Distance(position, end) / length;
        return true;
    }
}
