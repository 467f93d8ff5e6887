/*
 * Holds a single Inspector-assigned GameObject named Location and has no behaviour of its own.
 */
using UnityEngine;

public class playerLocation : MonoBehaviour {

    public GameObject Location;

}
