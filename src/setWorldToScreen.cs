/*
 * A MonoBehaviour whose Start and Update methods have empty bodies, so it adds no behaviour.
 */
using UnityEngine;

public class setWorldToScreen : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {

    }
}
