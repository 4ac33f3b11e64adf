/*
 * Switches the ParticleSystem on this GameObject between a storm preset and a calm preset. Each
 * frame Update polls two public flags, and a set flag runs its method once, which then clears the
 * flag. If both flags are set in the same frame, the storm runs first and the calm settings
 * overwrite it.
 */
using UnityEngine;

public class ParticleStorm : MonoBehaviour
{

  void Start()
  {
    // Both methods use ps, so a GameObject without a ParticleSystem makes them throw.
    ps = GetComponent<ParticleSystem>();
  }

  void Update()
  {
    if (initStorm)
      InitiateStorm();
    if (initNormal)
      RemoveStorm();
  }

  public void InitiateStorm()
  {
    particles = new ParticleSystem.Particle[ps.particleCount];
    ps.GetParticles(particles);
    oldParticleSystem = ps;

    // Module structs are handles into the system, so setting a local copy still changes it.
    ParticleSystem.MainModule mainModule = ps.main;
    mainModule.gravityModifier = 0.4f;

    ParticleSystem.NoiseModule psNoise = ps.noise;
    psNoise.strength = 1.5f;
    psNoise.positionAmount = 2f;
    psNoise.frequency = 0.65f;

    ParticleSystem.EmissionModule psem = ps.emission;
    psem.rateOverTime = 150;

    ParticleSystem.ForceOverLifetimeModule forceOver = ps.forceOverLifetime;
    // Enabling uses whatever force and velocity curves the inspector already holds.
    forceOver.enabled = true;

    ParticleSystem.VelocityOverLifetimeModule velocityMod = ps.velocityOverLifetime;
    velocityMod.enabled = true;

    // Clearing the flag keeps Update from reapplying the preset every frame.
    initStorm = false;
  }

  public void RemoveStorm()
  {
    particles = new ParticleSystem.Particle[ps.particleCount];
    ps.GetParticles(particles);
    oldParticleSystem = ps;

    ParticleSystem.MainModule mainModule = ps.main;
    mainModule.gravityModifier = 0.02f;

    ParticleSystem.NoiseModule psNoise = ps.noise;
    psNoise.strength = 1f;
    psNoise.positionAmount = 1.5f;
    psNoise.frequency = 0.2f;

    ParticleSystem.EmissionModule psem = ps.emission;
    psem.rateOverTime = 50;

    ParticleSystem.ForceOverLifetimeModule forceOver = ps.forceOverLifetime;
    forceOver.enabled = false;

    ParticleSystem.VelocityOverLifetimeModule velocityMod = ps.velocityOverLifetime;
    velocityMod.enabled = false;

    initNormal = false;
  }

  /// <summary>
  /// Set either flag from the inspector or another script to request a switch.
  /// </summary>
  public bool initStorm = false;
  public bool initNormal = false;
  ParticleSystem ps;
  ParticleSystem.Particle[] particles;

  ParticleSystem oldParticleSystem = null;
}
