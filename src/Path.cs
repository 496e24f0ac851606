/*
 * Holds the ordered waypoint list that Patrol walks and that DynamicPath moves. The other
 * serialized fields are drawing options that this class never reads.
 */
using System.Collections.Generic;
using UnityEngine;

public class Path : MonoBehaviour
{
    public List<Transform> waypoints;

    [SerializeField]
    private bool alwaysDrawPath = false;
    [SerializeField]
    private bool drawAsLoop;
    [SerializeField]
    private bool drawNumbers;
    public Color debugColour = Color.white;
}
