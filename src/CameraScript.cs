using System.Collections;
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    bool panning = false;
    public Vector3[] positions;
    public float panSpeed;
    int currentPos;
    Camera cam;

    /// <summary>
    /// Needs at least one position, or the index throws; the camera snaps to the first position at
    /// load.
    /// </summary>
    void Awake()
    {
        cam = GetComponent<Camera>();
        transform.position = positions[0];
    }

    /// <summary>
    /// Method to trigger the camera being panned to the next room
    /// </summary>
    public void PanToNext()
    {
        if (panning)//if the camera is already panning then don;t call it until it has finished
        {
            Debug.LogWarning("YOURE ALLREADY PANNING", this);
        }
        else
        {
            panning = true;//set as panning for other checks
            currentPos++;//increase the variable to get the next vector
            // Wraps past the last room back to the first.
            if (currentPos >= positions.Length) //reset it if it is pointe dto a null position in the array
            {
                currentPos = 0;
            }

            Vector3 pos = positions[currentPos];//get the position to move to

            StartCoroutine(PanTo(pos));
        }
    }
    IEnumerator PanTo(Vector3 target)//Coroutine to keep develope and increment by frame
    {
        // Compares x and y only, so a z difference alone never holds up the pan.
        while (Vector2.Distance(transform.position, target) >= 0.0001f)//while the camera hasn't reached its destination
        {
            // panSpeed is units per physics step, not per second, because the loop waits on
            // WaitForFixedUpdate.
            transform.position = Vector3.MoveTowards(transform.position, target, panSpeed);//move the camera a step
            yield return new WaitForFixedUpdate();
        }
        // Cleared only on arrival; requests until then are logged and dropped.
        panning = false;//set the panning as false for which ever classes need to check
        yield return null;
    }
}
