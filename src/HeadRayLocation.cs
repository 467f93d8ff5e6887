/*
 * Only stores a GameObject reference, Location, set in the inspector.
 */
using UnityEngine;

public class HeadRayLocation : MonoBehaviour {

    public GameObject Location;
}
