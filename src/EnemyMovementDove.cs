/*
 * Moves an enemy sideways each physics step on a sine path, with optional random stats at spawn,
 * and destroys it once it is more than 30 units from its starting x.
 */
using UnityEngine;

public class EnemyMovementDove : EnemyMovement
{
    protected float birthX;
    public float waveShortness;
    [Header("Random Stats")]
    public bool randomStats;
    public float minShortness;
    public float maxShortness;
    public float minAmplitude;
    public float maxAmplitude;
    public float minXSpeed;
    public float maxXSpeed;
    public float waveAmplitude = 1;
    void Start()
    {
        birthX = transform.position.x;
        if (randomStats)
        {
            waveShortness = Random.Range(minShortness, maxShortness);
            waveAmplitude = Random.Range(minAmplitude, maxAmplitude);
            xSpeed = Random.Range(minXSpeed, maxXSpeed);
        }
    }

    void FixedUpdate()
    {
        // A negative x scale, such as one set by MobSpawner's xScale, reverses the direction of
        // the step.
        float x = transform.position.x + xSpeed*transform.lossyScale.x;
        // The sine term is added to the current y each step rather than to a fixed base height.
        float y = transform.position.y + (Mathf.Sin((x - birthX) * waveShortness) * waveAmplitude);

        transform.position = new Vector3(x, y);
        if (birthX-x>30 || birthX-x < -30)
        {
            Destroy(gameObject);
        }
    }
}
