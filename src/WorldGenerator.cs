/*
 * Builds the track once, on Awake. It walks WorldsDesign in order and places randomly chosen parts
 * end to end along X, starting at EndPosition and advancing it by each world's Length.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class Range
{
    public int From;
    public int To;
}
[System.Serializable]
public class World
{
    public Direction Direct;
    public float Length;
    public List<GameObject> Parts;
    public Range RangeRandom;

}
public class WorldGenerator : MonoBehaviour {
    public Text txtMeter;
    public List<World> WorldsDesign;
    public float EndPosition;

    public void Awake()
    {
        Generate();
    }
    public void Generate()
    {
        GameObject Temp;
        foreach(World W in WorldsDesign)
        {
           // The int overload of Random.Range excludes To, so ToRepeat falls between From and To
           // minus 1. The inclusive loop then places between 1 and To minus From parts: From 2 and
           // To 5 give 1 to 3 parts. From equal to To gives exactly one part.
           int ToRepeat = UnityEngine.Random.Range(W.RangeRandom.From, W.RangeRandom.To);
            for(int i=W.RangeRandom.From;i<=ToRepeat;i++)
            {
               GameObject ToInstantiate= W.Parts[UnityEngine.Random.Range(0, W.Parts.Count)];
               switch(W.Direct)
                {
                    case Direction.X:
                        // Each part keeps the prefab's own height, depth and rotation and is
                        // parented to this generator.
                        Temp = Instantiate(ToInstantiate, new UnityEngine.Vector3(EndPosition, ToInstantiate.transform.position.y, ToInstantiate.transform.position.z), ToInstantiate.transform.rotation) as GameObject;
                        Temp.transform.parent = this.gameObject.transform;
                        break;
                    case Direction.Y:
                        break;
                    case Direction.Z:
                        break;
                    default:
                        break;
                }
                // EndPosition also advances for Y and Z worlds, although those place nothing.
                EndPosition += W.Length;

            }

        }
    }
}
