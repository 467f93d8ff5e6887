using UnityEngine;

/// <summary>
/// Plays the player's voice and effect sounds through the AudioSource on the same object, and
/// stops the menu's dialog when a run starts.
/// </summary>
public class PlayerSoundControl : MonoBehaviour
{
    public static PlayerSoundControl Instance;

    public AudioClip CloselyBoss;
    public AudioClip Fosh;
    public AudioClip MotorJump;
    public AudioClip Paresh;
    public AudioClip Die;
    public AudioClip Revive;
    /// <summary>
    /// The sounds of each ride, by ride index; PlayRide picks one of them at random.
    /// </summary>
    public RideSound[] RideSounds;
    /// <summary>
    /// The source that speaks the character's dialog in the menu.
    /// </summary>
    public AudioSource Dialog;

    private AudioSource source;
    private bool stopDialog;

    /// <summary>
    /// Setting it true stops the menu's dialog.
    /// </summary>
    public bool StopDialog
    {
        get { return stopDialog; }
        set
        {
            stopDialog = value;
            if (stopDialog && Dialog != null)
                Dialog.Stop();
        }
    }

    void Awake()
    {
        Instance = this;
        source = GetComponent<AudioSource>();
    }

    public void PlayCloselyBoss()
    {
        play(CloselyBoss);
    }

    public void PlayFosh()
    {
        play(Fosh);
    }

    public void PlayMotorJump()
    {
        play(MotorJump);
    }

    public void PlayParesh()
    {
        play(Paresh);
    }

    public void PlayDie()
    {
        play(Die);
    }

    public void PlayRevive()
    {
        play(Revive);
    }

    /// <summary>
    /// Plays one of the sounds of ride Index, or nothing when that ride has none.
    /// </summary>
    public void PlayRide(int Index)
    {
        if (Index < 0 || Index >= RideSounds.Length || RideSounds[Index].Sounds.Length == 0)
            return;
        AudioClip[] sounds = RideSounds[Index].Sounds;
        play(sounds[Random.Range(0, sounds.Length)]);
    }

    private void play(AudioClip clip)
    {
        source.clip = clip;
        source.Play();
    }

    public void OnDestroy()
    {
        Instance = null;
    }
}
