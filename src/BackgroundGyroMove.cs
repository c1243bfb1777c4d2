/*
 * Slides the background sideways each frame by the gyroscope attitude's y component times speed;
 * Start turns the gyroscope on, and without one it stays put.
 */
using UnityEngine;

public class BackgroundGyroMove : MonoBehaviour
{
    private float speed = 5f;
    private Gyroscope gyro;

    private void Start()
    {
        if (SystemInfo.supportsGyroscope)
        {
            gyro = Input.gyro;
            gyro.enabled = true;
        }
        else
        {
            Debug.Log("Gyroscope not supported on this device");
        }
    }

    private void Update()
    {
        if (gyro != null && gyro.enabled)
        {
            transform.Translate(gyro.attitude.y * speed * Time.deltaTime, 0, 0);

        }
    }


}
