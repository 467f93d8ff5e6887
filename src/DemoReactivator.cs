/*
 * Every TimeDelayToReactivate seconds, starting after the same delay, switches its GameObject off
 * and on again, which reruns OnDisable and OnEnable on its components.
 */
using UnityEngine;

public class DemoReactivator : MonoBehaviour
{
    public float TimeDelayToReactivate = 3;
    private void Start()
    {
        InvokeRepeating("Reactivate", TimeDelayToReactivate, TimeDelayToReactivate);
    }

    void Reactivate()
    {
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }
}
