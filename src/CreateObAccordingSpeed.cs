/*
 * Serializable record of a Speed, a Distance and a MinMax DistanceCoin, edited in the Inspector.
 */
using UnityEngine;
using System;

[Serializable]
public class CreateObAccordingSpeed
{
    public float Speed;
    public float Distance;
    public MinMax DistanceCoin;
}
