/*
 * Serializable settings for one world, edited in the Inspector. They cover the world's name, a
 * From/To range, day and night fog colours with fog start and end distances, and the start,
 * generated and end prefabs. They also hold the obstacle prefabs, the storm flag and an
 * atmospheric obstacle with its chance.
 */
using System;
using UnityEngine;

/// <summary>
/// All Game Level 
/// </summary>
[Serializable]
public class WorldType
{
    /// <summary>
    /// World Name
    /// </summary>
    public String Name;
    /// <summary>
    ///1. From World
    ///2. To World 
    ///World 1 : From - To
    ///to 0 from 2 = all from 0 to 2
    /// </summary>
    public CreateCountPart Range;
    /// <summary>
    /// Day 
    /// </summary>
    public Color DayFog;
    /// <summary>
    /// night
    /// </summary>
    public Color NightFog;
    /// <summary>
    /// get and change fog start distance
    /// </summary>
    public float StartFog;
    /// <summary>
    /// get and change fog end distance
    /// </summary>
    public float EndFog;
    /// <summary>
    /// currentRange int
    /// </summary>
    public int currentRange = -1;
    /// <summary>
    /// If True Start Prefab Player On Storm
    /// </summary>
    public bool Storm;
    /// <summary>
    /// Start Prefab
    /// </summary>
    public GameObject StartPrefab;
    /// <summary>
    /// GeneratePrefab
    /// </summary>
    public GameObject[] GeneratePrefabs;
    /// <summary>
    /// End Prefab
    /// </summary>
    public GameObject EndPrefab;
    /// <summary>
    /// Number Of Part To generate Clomodo ,...
    /// </summary>
    public int createpart;
    /// <summary>
    /// obstales prefabs
    /// </summary>
    public GameObject[] Obstacles;
    public float delayStartStorm = 1;
    /// <summary>
    /// AtmosphericObstacle
    /// </summary>
    public GameObject AtmosphericObstacle;
    /// <summary>
    /// Chance of AtmosphericObstacle
    /// </summary>
    public float ChanceAtmosphericObstacle = 20;
    /// <summary>
    /// Header adds a Components label in the Inspector above these four arrays, which share their
    /// names with ComponentsLocation's fields.
    /// </summary>
    [Header("Components")]
    public GameObject[] AberPiade;
    public GameObject[] Koche;
    public GameObject[] Others;
    public GameObject[] OthersLabeKhiabon;
}

/// <summary>
/// A pair of ints; being Serializable, it shows as nested From and To fields wherever it is
/// declared, such as WorldType.Range.
/// </summary>
[Serializable]
public class CreateCountPart
{
    public int From;
    public int To;
}
