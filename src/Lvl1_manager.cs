/*
 * Moves the player along paths taken from two edge colliders: one at level start after a
 * two-second wait, and one when TriggerWaterPath is called. Start converts both point lists to
 * Vector3s at z 0 and then starts the start path, so Awake must already have found the player.
 * During a path the coroutine disables input, shooting and gravity, and it restores all three once
 * the final point is reached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lvl1_manager : MonoBehaviour {
    public EdgeCollider2D startPath;
    public EdgeCollider2D waterPath;
    public float speed;
    List<Vector3> startPathPoints;
    List<Vector3> waterPathPoints;

    GameObject player;
    private void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void Start () {
        startPathPoints = new List<Vector3>();

        waterPathPoints = new List<Vector3>();

        foreach (Vector2 point in startPath.points)
        {
            startPathPoints.Add(new Vector3(point.x,point.y,0));
        }

        foreach (Vector2 point in waterPath.points)
        {
            waterPathPoints.Add(new Vector3(point.x, point.y, 0));
        }

        TriggerStartPath();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    
    IEnumerator followPath(List<Vector3> path, bool waitAtStart)
    {
        player.GetComponent<PlayerControls>().enabled = false;
        player.GetComponent<Shootyshoots>().enabled = false;
        // Paths are walked in reverse, from the collider's last point down to its first.
        int index = path.Count-1;
        bool finished = false;
        player.GetComponent<Rigidbody>().useGravity = false;
        if(waitAtStart) yield return new WaitForSeconds(2f);
        while (!finished)
        {
           // A point counts as reached within 0.1 units, and reaching index 0 ends the walk.
           if (index == 0 && Vector3.Distance(path[index], player.transform.position) < .1f)
                finished = true;
            else if (index != 0 && Vector3.Distance(path[index], player.transform.position) < .1f)
                index--;
            else
            {
                player.transform.position = Vector3.MoveTowards(player.transform.position, path[index], speed * Time.deltaTime);
            }
            yield return new WaitForEndOfFrame();
        }
        // Controls and gravity return only after the walk finishes.
        player.GetComponent<Rigidbody>().useGravity = true;
        player.GetComponent<PlayerControls>().enabled = true;
        player.GetComponent<Shootyshoots>().enabled = true;
        yield return null;
    }

    public void TriggerStartPath()
    {
        StartCoroutine(followPath(startPathPoints,true));
    }

    public void TriggerWaterPath()
    {
        StartCoroutine(followPath(waterPathPoints, false));
    }
}
