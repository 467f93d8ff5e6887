/*
 * Moves forward at Speed units per second; on entering or staying in a trigger tagged Obstacle, it
 * lowers that obstacle's health once and destroys itself.
 */
using UnityEngine;

public class BulletControl : MonoBehaviour {

    public float Speed;
    private bool use;


    void Update()
    {
        // Translate moves in local space by default, so the local forward axis is given here.
        transform.Translate(Vector3.forward*Speed*Time.deltaTime);
    }

    public void Start()
    {
        
    }
    
    public void OnTriggerEnter(Collider other)
    {
        Process(other);
    }

    public void OnTriggerStay(Collider other)
    {
        Process(other);
    }

    private void Process(Collider other)
    {
        // Destroy is deferred to the end of the frame, so this flag blocks a second DecHealth from
        // later trigger callbacks in that frame.
        if (use)
            return;

        if (other.CompareTag("Obstacle"))
        {
            var obs = other.gameObject.GetComponent<ObstaclesControl>();
            obs.DecHealth();
            use = true;
            Destroy(this.gameObject);
        }
    }
}
