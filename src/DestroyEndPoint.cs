/*
 * Each frame, once its world x drops below zero, destroys its parent and this object with it.
 */
using UnityEngine;

public class DestroyEndPoint : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (transform.position.x < 0)
        {
            Destroy(gameObject.transform.parent.gameObject);
        }
    }
}
