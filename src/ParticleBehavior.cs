using UnityEngine;

/// <summary>
/// Pulls particles within AffectDistance toward the target each frame.
/// </summary>
public class ParticleBehavior : MonoBehaviour {

	private ParticleSystem _particleSystem;
	public ParticleSystem.Particle[] particles;
	public Transform target;
	public float AffectDistance;
	private float sqrDistance;
	private Transform thisTransform;


	// Use this for initialization
	void Start () 
	{
		_particleSystem = GetComponent<ParticleSystem>();
		// Squared once here, for comparing against each particle's squared distance.
		sqrDistance = AffectDistance * AffectDistance;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (target == null)
			return;
		
		particles = new ParticleSystem.Particle[_particleSystem.particleCount];
		_particleSystem.GetParticles(particles);
		
		for(int i = 0; i <= particles.GetUpperBound(0); i++)
		{
			float sqrDistanceToParticle = (target.position - particles[i].position).sqrMagnitude;
			
			if (sqrDistanceToParticle > sqrDistance)
				continue;
			
			// Pull is stronger for farther and younger particles: 3 s of life at distance 2 gives
			// speed 60.
			float affector = particles[i].remainingLifetime * (10f * Vector3.Distance(target.position, particles[i].position));
			// More speed = More power!
			particles[i].velocity = (target.position - particles[i].position).normalized * affector;
		}
		// Particles must be written back or the velocity changes are lost.
		_particleSystem.SetParticles(particles, particles.Length);
	}
}
