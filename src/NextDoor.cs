/*
 * When the player enters this trigger, pans the camera on first use, can warp the player to
 * warpPos, and swaps in and plays a music clip.
 */
using UnityEngine;

public class NextDoor : MonoBehaviour
{
    public Vector3 warpPos;
    public AudioClip music;
    public bool warp;
    bool used = false;
    private void OnTriggerEnter(Collider collision)
    {


        if (collision.gameObject.tag == "Player")
        {
            Debug.Log("got here");

            PutPlayerInNextLevel(warp);
        }
    }

    public void PutPlayerInNextLevel(bool warpYes)
    {
        // Only the camera pan is limited to the first entry; the warp and the music repeat on
        // every entry.
        if (!used)
        {
            FindObjectOfType<CameraScript>().PanToNext();
        }
        if (warpYes)
        {
            GameObject.FindGameObjectWithTag("Player").transform.position = warpPos;
        }
        if (music != null)
        {
            FindObjectOfType<AudioSource>().clip = music;
            FindObjectOfType<AudioSource>().Play();
        }
        used = true;
    }
}
