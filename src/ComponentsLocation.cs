/*
 * Holds four Inspector-assigned GameObject arrays named like WorldType's component arrays.
 */
using UnityEngine;

public class ComponentsLocation : MonoBehaviour
{
    public GameObject[] AberPiade;
    public GameObject[] Koche;
    public GameObject[] Others;
    public GameObject[] OthersLabeKhiabon;
}
