/*
 * Moves the object along its local forward axis at GameSpeed times SpeedFactor, even while paused
 * if BypassPause is set, and destroys it once its world z drops below 0.
 */
using UnityEngine;

public class MoveObjectForward : MonoBehaviour
{
    public bool BypassPause;
    public float SpeedFactor = 1;

    void Update()
    {
        if (BypassPause == true || EnvironmentGenerator.Instance.Pause == false)
        {
            transform.Translate(Vector3.forward * EnvironmentGenerator.Instance.GameSpeed * Time.deltaTime * SpeedFactor);
            if (transform.position.z < 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
