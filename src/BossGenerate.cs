/*
 * Serializable record pairing a Boss prefab with a Name, a Meter and a MeterToDie value.
 */
using UnityEngine;
using System;

[Serializable]
public class BossGenerate
{
    public string Name;
    public float Meter;
    public float MeterToDie;
    public GameObject Boss;
}
