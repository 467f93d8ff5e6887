/*
 * Moves the object along its local forward axis at Speed units per second each frame, or backward
 * when MirrorMove is set.
 */
using UnityEngine;

public class Move : MonoBehaviour
{
    public bool MirrorMove;
    public float Speed = 1;

    /// <summary>
    /// Update is called every frame.
    /// </summary>
    private void Update()
    {
        if (MirrorMove)
        {
            transform.Translate(Vector3.forward * -1 * Speed * Time.deltaTime);
        }
        else
        {
            transform.Translate(Vector3.forward * 1 * Speed * Time.deltaTime);
        }
    }
}
