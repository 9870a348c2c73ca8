/*
 * Marks a waypoint object and flags whether it is the starting one.
 */
using UnityEngine;

public class TG_WayPoint : MonoBehaviour
{
    public bool isStartWayPoint;
}
