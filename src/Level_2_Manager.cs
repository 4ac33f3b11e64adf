/*
 * Walks the player along the points of an edge collider when the end trigger fires. Start copies
 * the collider's points into Vector3s at z 2. TriggerEndPath starts a coroutine that turns off
 * player input, shooting and gravity, then moves the player point by point from the first point to
 * the last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level_2_Manager : MonoBehaviour {
    public EdgeCollider2D endPath;
    public float speed;
    List<Vector3> endPathPoints;
    GameObject player;

    private void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Use this for initialization
    void Start () {
        endPathPoints = new List<Vector3>();

        foreach (Vector2 point in endPath.points)
        {
            endPathPoints.Add(new Vector3(point.x, point.y, 2));
        }
    }
	
    IEnumerator followPath(List<Vector3> path, bool waitAtStart)
    {
        player.GetComponent<PlayerControls>().enabled = false;
        player.GetComponent<Shootyshoots>().enabled = false;
        int index = 0;
        bool finished = false;
        player.GetComponent<Rigidbody>().useGravity = false;
        if (waitAtStart) yield return new WaitForSeconds(2f);
        while (!finished)
        {
            // A point counts as reached within 0.1 units; only reaching the last point ends the
            // loop, and any earlier point advances the index.
            if (index == path.Count - 1 && Vector3.Distance(path[index], player.transform.position) < .1f)
                finished = true;
            else if (index != path.Count - 1 && Vector3.Distance(path[index], player.transform.position) < .1f)
                index++;
            else
            {
                // The step length is speed times frame time, so speed is in units per second.
                player.transform.position = Vector3.MoveTowards(player.transform.position, path[index], speed * Time.deltaTime);
            }
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    public void TriggerEndPath()
    {
        StartCoroutine(followPath(endPathPoints, false));
    }
}
