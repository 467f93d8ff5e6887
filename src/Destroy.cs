/*
 * Destroys its own GameObject LongTime seconds after Start; at zero, it goes at the end of that
 * frame.
 */
using UnityEngine;

public class Destroy : MonoBehaviour
{
    public float LongTime;
    // Use this for initialization
    void Start()
    {
        Destroy(gameObject, LongTime);
    }
}
