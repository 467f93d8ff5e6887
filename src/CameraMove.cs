/*
 * Moves the object along its right axis at Speed units per second and shows the speed and the x
 * distance travelled since Awake in two text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraMove : MonoBehaviour 
{

    public float Speed = 5;
    public Text txtSpeed;
    public Text txtMeter;
    public Vector3 startPos;

    public void Update()
    {
        transform.Translate(Vector3.right * Speed * Time.deltaTime);

        txtSpeed.text = Speed.ToString();
        txtMeter.text = (transform.position.x - startPos.x).ToString();
    }

    public void Awake()
    {
        startPos = transform.position;
    }

    public void SpeedUp()
    {
        Speed++;
        txtSpeed.text = Speed.ToString();
    }
}
