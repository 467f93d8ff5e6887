/*
 * Moves the object along its local negative x axis at GameSpeed times SpeedFactor while unpaused,
 * and destroys it once its world x drops below 0.
 */
using UnityEngine;

public class MoveObject : MonoBehaviour
{
    public float SpeedFactor = 1;

    void Update()
    {
        if (EnvironmentGenerator.Instance.Pause == false)
        {
            transform.Translate(Vector3.right * EnvironmentGenerator.Instance.GameSpeed * -1 * Time.deltaTime * SpeedFactor);
            if (transform.position.x < 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
