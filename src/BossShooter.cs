/*
 * Spawns a random obstacle prefab at one of two launch points every Preiod seconds while Active,
 * then pushes it with an impulse DelayToThrow seconds later. Update stores the new object and its
 * Rigidbody in fields, and the delayed AddForce or AddForce2 call, started through Invoke by
 * method name, reads those fields. A pause in EnvironmentGenerator switches the shooter off, and
 * Revive turns it back on. Instance points at this shooter from Awake until OnDestroy.
 */
using UnityEngine;

public class BossShooter : MonoBehaviour
{
    public bool Active;
    public static BossShooter Instance;
    private float lastThrowTime;
    public float Preiod;
    public float DelayToThrow = 0.4f;
    public GameObject[] ObsLoc1;
    public GameObject[] ObsLoc2;
    public GameObject Location1;
    public GameObject Location2;
    private GameObject obstacle1;
    private GameObject obstacle2;
    private Rigidbody body1;
    private Rigidbody body2;
    public float ForceZamin = 8;
    public float ForceAsemon = 25;

    public void Awake()
    {
        Instance = this;
    }

    int loc = -1;

    public Animator InnerAnim;

    public void OnDestroy()
    {
        Instance = null;
    }

    public void Revive()
    {
        // Resetting lastThrowTime makes the first throw after revival wait a full Preiod.
        lastThrowTime = Time.timeSinceLevelLoad;
        Active = true;

        if (InnerAnim != null)
            InnerAnim.SetInteger("Action", 0);

    }

    public void Update()
    {
        if (!Active)
            return;
        if (EnvironmentGenerator.Instance.Pause)
        {
            Active = false;

            if (InnerAnim != null)
                InnerAnim.SetInteger("Action", 1);

            return;
        }
        if (lastThrowTime + Preiod <= Time.timeSinceLevelLoad)
        {
            lastThrowTime = Time.timeSinceLevelLoad;
            // Random.Range with ints excludes the upper bound, so loc is 1 or 2 with equal chance
            // and the default case is never reached.
            loc = Random.Range(1, 3);
            switch (loc)
            {
                case 1:
                    obstacle1 = (GameObject)Instantiate(ObsLoc1[Random.Range(0, ObsLoc1.Length)], Location1.transform.position, Location1.transform.rotation);
                    body1 = obstacle1.GetComponent<Rigidbody>();

                    // Invoke reads obstacle1 and body1 when it fires, so Preiod must stay longer than
                    // DelayToThrow or a newer spawn replaces the obstacle still waiting to be
                    // thrown.
                    Invoke("AddForce", DelayToThrow);
                    break;
                case 2:
                    obstacle2 = (GameObject)Instantiate(ObsLoc2[Random.Range(0, ObsLoc2.Length)], Location2.transform.position, Location2.transform.rotation);
                    body2 = obstacle2.GetComponent<Rigidbody>();
                    // Gravity stays off until AddForce2 runs, so this obstacle hangs at Location2
                    // during the delay.
                    body2.useGravity = false;
                    Invoke("AddForce2", DelayToThrow);
                    break;
                default:
                    break;
            }

        }
    }

    private void AddForce()
    {
        body1.AddForce(obstacle1.transform.forward * ForceZamin, ForceMode.Impulse);
    }

    private void AddForce2()
    {
        body2.useGravity = true;
        body2.AddForce(obstacle2.transform.forward * ForceAsemon, ForceMode.Impulse);
    }

    public void SetActiveTrue()
    {
        PlayerSoundControl.Instance.PlayCloselyBoss();
        Active = true;
    }

    public void SetActiveFalse()
    {
        Active = false;
    }

    public void FinishBoss()
    {
        EnvironmentGenerator.Instance.SetActiveCreate();
        Destroy(gameObject);
    }
}
