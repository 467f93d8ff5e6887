/*
 * Holds one Inspector-assigned GameObject reference, Point, and has no behaviour of its own.
 */
using UnityEngine;

public class EndPoint : MonoBehaviour
{
    public GameObject Point;
}
