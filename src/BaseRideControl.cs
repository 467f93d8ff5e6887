/*
 * Tracks a ride's shield points and keeps MovementControl's shield display in step. Each hit
 * removes one point; with ReShield, one point returns every ReshieldTime seconds until
 * InitializeHealth is reached. The count is stored as hundredths above a random base.
 */
using UnityEngine;
using System;

public class BaseRideControl : MonoBehaviour
{
    public int InitializeHealth = 1;
    protected float health;
    protected float baseHealth;
    /// <summary>
    /// Example: base 4321.5 and InitializeHealth 3 give health 4321.53, which reads back as 3. Each
    /// DecHealth removes 0.01, which is one point.
    /// </summary>
    public int Health
    {
        get
        {
            return (int)Math.Round((health - baseHealth) * 100.0, 0);
        }
    }
    public bool ReShield;
    private float reshieldStart;
    public float ReshieldTime = 3;
    public virtual void Awake()
    {
        baseHealth = UnityEngine.Random.Range(1000f, 10000f);
        health = InitializeHealth / 100f + baseHealth;

        if (InitializeHealth > 1)
        {
            MovementControl.Instance.Shield.gameObject.SetActive(true);
            MovementControl.Instance.Shield.Value = 100;
            MovementControl.Instance.ReShield.fillAmount = 1;
        }
    }

    public virtual void Update()
    {
        if (ReShield && Health < InitializeHealth)
        {
            MovementControl.Instance.ReShield.fillAmount = Library.Percent(Time.timeSinceLevelLoad - reshieldStart, ReshieldTime, 1);
            // IncHealth resets reshieldStart, so each point needs a fresh ReshieldTime. With 3, a
            // hit at 10 s gives a point back just after 13 s.
            if (reshieldStart + ReshieldTime < Time.timeSinceLevelLoad)
            {
                IncHealth();
            }
        }
    }

    public void DecHealth()
    {
        health -= 0.01f;
        // Every hit restarts the regeneration timer.
        reshieldStart = Time.timeSinceLevelLoad;
        if (InitializeHealth > 1)
        {
            MovementControl.Instance.Shield.Value = Library.Percent(Health, InitializeHealth);

            if (ReShield)
            {
                MovementControl.Instance.ReShield.fillAmount = 0;
            }
        }
        if (InitializeHealth > 1 && Health <= 0)
        {
            MovementControl.Instance.Shield.gameObject.SetActive(false);
            MovementControl.Instance.Reload.gameObject.SetActive(false);
        }
    }

    public void IncHealth()
    {
        health += 0.01f;
        reshieldStart = Time.timeSinceLevelLoad;
        MovementControl.Instance.Shield.Value = Library.Percent(Health, InitializeHealth);
    }
}
