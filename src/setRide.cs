/*
 * Holds only a ride index, set per object in the inspector.
 */
using UnityEngine;

public class setRide : MonoBehaviour
{
    public int IndexOfRide;
}
