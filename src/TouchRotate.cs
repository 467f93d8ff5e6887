using UnityEngine;

/// <summary>
/// Turns the ride preview in the shop about the Y axis while the player drags across the screen.
/// </summary>
public class TouchRotate : MonoBehaviour
{
    public static TouchRotate Instance;
    /// <summary>
    /// The preview being turned.
    /// </summary>
    public GameObject Player;
    /// <summary>
    /// True while a drag is turning the preview: set when the button goes down, cleared when it
    /// goes up.
    /// </summary>
    public bool Rotate;
    /// <summary>
    /// Degrees turned per pixel of horizontal drag.
    /// </summary>
    public float Speed = 0.5f;

    private float lastX;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Rotate = true;
            lastX = Input.mousePosition.x;
        }
        if (Rotate && Input.GetMouseButton(0) && Player != null)
        {
            float dx = Input.mousePosition.x - lastX;
            lastX = Input.mousePosition.x;
            Player.transform.Rotate(0, -dx * Speed, 0, Space.World);
        }
        if (Input.GetMouseButtonUp(0))
            Rotate = false;
    }

    public void OnDestroy()
    {
        Instance = null;
    }
}
