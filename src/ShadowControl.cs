/*
 * Sets this object's z each frame from Target's height above its recorded start, through
 * Library.PercentValueMinMax with 3 and ShadowRange, unless ByPass is set or Target is null.
 */
using UnityEngine;

public class ShadowControl : MonoBehaviour {

    public static ShadowControl Instance;
    public GameObject Target;

    public Vector3 ShadowPosition;
    public Vector2 ShadowRange;


    public Vector3 startPosition;

    public bool ByPass = true;

    void Update()
    {

        if (Target != null && !ByPass)
            transform.position = new Vector3(transform.position.x,
                                                transform.position.y,
                                                Library.PercentValueMinMax(Target.transform.position.y - 
                                                startPosition.y,
                                                3, ShadowRange.x, ShadowRange.y));
    }


    public void Start()
    {
        // Start needs Target assigned; it and SetShadowPosition overwrite ShadowRange.x with the
        // current z and record Target's current position as the start.
        ShadowPosition = transform.position;
        ShadowRange.x = transform.position.z;
        startPosition = Target.transform.position;
        Instance = this;
    }

    public void SetShadowPosition()
    {
        ShadowPosition = transform.position;
        ShadowRange.x = transform.position.z;
        startPosition = Target.transform.position;

    }

}
