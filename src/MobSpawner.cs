/*
 * Spawns waves of a prefab at this position. Every waveInterval seconds a coroutine creates
 * waveSize copies, mobInterval seconds apart, and sets each copy's x scale to xScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MobSpawner : MonoBehaviour {
    public GameObject mob;
    public int waveSize;
    public float waveInterval;
    public float mobInterval;
    public float xScale = 1;
    private float lastWaveTime = 0;
    
    void Update () {
        // lastWaveTime starts at 0, so the first wave begins once Time.time reaches waveInterval;
        // waves overlap if one lasts longer than the interval.
        if(Time.time>=lastWaveTime+waveInterval)
        {
            lastWaveTime = Time.time;
            StartCoroutine(SpawnMobWave());
        }
	}

    IEnumerator SpawnMobWave()
    {
        for(int i=0; i<waveSize; i++)
        {

            GameObject spawnOb = Instantiate(mob, transform.position, Quaternion.identity);
            spawnOb.transform.localScale = new Vector3(xScale, spawnOb.transform.localScale.y, spawnOb.transform.localScale.z);
            yield return new WaitForSeconds(mobInterval);
        }
        yield return null;
    }
}
