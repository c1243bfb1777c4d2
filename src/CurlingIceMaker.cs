using System.Collections;
using UnityEngine;

public class CurlingIceMaker : MonoBehaviour
{
    public GameObject rectanglePrefab; // Assign this in the Inspector
    private Vector2 startPoint;
    private Vector2 endPoint;
    private GameObject currentRectangle;

    /// <summary>
    /// Only the first touch is read. Each frame a held or moving finger points more than 40° off
    /// +x, a bar is spawned.
    /// </summary>
    void Update()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);

            switch (touch.phase)
            {
                case TouchPhase.Began:
                    startPoint = Camera.main.ScreenToWorldPoint(touch.position);
                    break;

                case TouchPhase.Stationary:
                case TouchPhase.Moved:
                    Vector2 currentPoint = Camera.main.ScreenToWorldPoint(touch.position);

                    // Check if the angle with the x-axis is greater than 40 degrees
                    float angle = Vector2.Angle(currentPoint - startPoint, Vector2.right);
                    // Vector2.Angle is unsigned, from 0 to 180, so steep upward, steep downward
                    // and leftward drags all pass.
                    if (angle > 40f)
                    {
                        endPoint = currentPoint;
                        SpawnRectangle(); // Instantiate the rectangle at the right position
                        // startPoint stays the same for 0.3 s, so bars keep spawning every frame
                        // until then, and each frame starts another coroutine.
                        StartCoroutine(SetNewStartPoint()); // Set new start point after 0.3 seconds
                    }
                    break;
            }
        }
    }

    IEnumerator SetNewStartPoint()
    {
        yield return new WaitForSeconds(0.3f); // Wait for 0.3 seconds

        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            // Set the new start point based on the player's static position
            startPoint = Camera.main.ScreenToWorldPoint(touch.position);
        }
    }

    void SpawnRectangle()
    {
        currentRectangle = Instantiate(rectanglePrefab, (startPoint + endPoint) / 2, Quaternion.identity);
        // The bar's length is the drag distance; a 3-unit drag gives scale (3, 1).
        currentRectangle.transform.localScale = new Vector2((endPoint - startPoint).magnitude, 1f);
        currentRectangle.transform.rotation = Quaternion.FromToRotation(Vector2.right, endPoint - startPoint);
        Destroy(currentRectangle, 2f); // Destroy the rectangle after 2 seconds
    }
}
