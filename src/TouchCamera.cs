/*
 * Pans, rotates and zooms an orthographic camera from touch input. One finger drags the view; two
 * fingers pan by their midpoint, twist the view around its axis and pinch the orthographic size.
 * The last touch positions are kept between frames as nullable values, and null means there is no
 * baseline, so when the finger count changes the first frame only records positions and nothing
 * moves. The camera comes from CameraController in Start, while the transform that moves is this
 * object's.
 */
using UnityEngine;

public class TouchCamera : MonoBehaviour
{
    // CODIGO DE SOPORTE PARA CAMARA EN TOUCH.

    Camera camera;
    Vector2 oldTouchVector;
    float oldTouchDistance;
    Vector2?[] oldTouchPositions = { null, null };

    void Start()
    {
        camera = CameraController.instance.myCamera;
    }
    void Update()
    {
        if (Input.touchCount == 0)
        {
            oldTouchPositions[0] = null;
            oldTouchPositions[1] = null;
        }
        else if (Input.touchCount == 1)
        { 
            // A non-null second slot during a one-finger frame means the last frame had two
            // fingers, so the single finger is re-anchored instead of panning.
            if (oldTouchPositions[0] == null || oldTouchPositions[1] != null)
            {
                oldTouchPositions[0] = Input.GetTouch(0).position;
                oldTouchPositions[1] = null;
            }
            else
            {
                Vector2 newTouchPosition = Input.GetTouch(0).position;

                // Old minus new moves the view against the finger so the content follows it. An
                // orthographic view is 2 × size units tall, so with size 5 and pixelHeight 1000 a
                // 100 pixel drag moves 1 unit.
                transform.position += transform.TransformDirection((Vector3)((oldTouchPositions[0] - newTouchPosition)
                    * camera.orthographicSize / camera.pixelHeight * 2f));

                oldTouchPositions[0] = newTouchPosition;
            }

        }
        else
        {
            if (oldTouchPositions[1] == null)
            {
                oldTouchPositions[0] = Input.GetTouch(0).position;
                oldTouchPositions[1] = Input.GetTouch(1).position;
                oldTouchVector = (Vector2)(oldTouchPositions[0] - oldTouchPositions[1]);
                oldTouchDistance = oldTouchVector.magnitude;
            }
            else
            {
                Vector2 screen = new Vector2(camera.pixelWidth, camera.pixelHeight);

                Vector2[] newTouchPositions = {
                    Input.GetTouch(0).position,
                    Input.GetTouch(1).position
                };
                Vector2 newTouchVector = newTouchPositions[0] - newTouchPositions[1];
                float newTouchDistance = newTouchVector.magnitude;

                // The view shifts to the old midpoint, rotates by the signed angle between the old
                // and new finger vectors (asin of their normalised cross product), rescales, then
                // shifts back from the new midpoint, keeping the scene under the fingers fixed.
                transform.position += transform.TransformDirection((Vector3)((oldTouchPositions[0] + oldTouchPositions[1] - screen)
                    * camera.orthographicSize / screen.y));
                transform.localRotation *= Quaternion.Euler(new Vector3(0, 0, Mathf.Asin(Mathf.Clamp((oldTouchVector.y * newTouchVector.x - oldTouchVector.x * newTouchVector.y) / oldTouchDistance / newTouchDistance, -1, 1)) / Mathf.Deg2Rad));
                // Example: spreading the fingers from 100 to 200 pixels halves the size, which
                // zooms in.
                camera.orthographicSize *= oldTouchDistance / newTouchDistance;
                transform.position -= transform.TransformDirection((newTouchPositions[0] + newTouchPositions[1] - screen)
                    * camera.orthographicSize / screen.y);

                oldTouchPositions[0] = newTouchPositions[0];
                oldTouchPositions[1] = newTouchPositions[1];
                oldTouchVector = newTouchVector;
                oldTouchDistance = newTouchDistance;
            }
        }
    }
}
