/*
 * Checks the world pieces: the dove's flight, the mob spawner, the boulder with the barrier and
 * the rift, and the particle pull and storm components, each on a scene built from Scene's
 * helpers. Pulled and Storm step once so the components can start, then change their inputs and
 * step again. AssertSettings compares a fixed set of particle-module values in a single assertion.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : Scene {
    [Fact]
    public void DoveFliesItsScaleWayBobsAndDiesThirtyUnitsOutOrByABullet() {
        GameObject dove = Box("Flying", 0, 0, 1, 1, true);
        // Negative x scale sends the dove toward negative x, as the -1 after one frame shows.
        dove.transform.localScale = new Vector3(-1, 1, 1);
        EnemyMovementDove flight = dove.AddComponent<EnemyMovementDove>();
        flight.xSpeed = 1;
        flight.waveShortness = 0.5f;
        // A second dove with a bullet on top of it. Both are gone after the first frame, so the
        // bullet kills the dove and is removed as well.
        Box("Shot", 50, 0, 1, 1, true).AddComponent<EnemyMovementDove>();
        Body("Bullet", 50, 0);
        Step();
        // After one frame at xSpeed 1, x is -1. The y value sin(-0.5) matches sin(x ×
        // waveShortness) at that x.
        Assert.Equal(new Vector3(-1, Mathf.Sin(-0.5f)), dove.transform.position);
        Assert.Equal(0, Count("Shot") + Count("Bullet"));
        // The dove is still alive at x -30 after 30 frames. The 31st frame takes it past 30 units
        // out and removes it.
        Step(29);
        Assert.Equal(1, Count("Flying"));
        Step();
        Assert.Equal(0, Count("Flying"));
    }

    [Fact]
    public void SpawnerSendsWavesOfMobCopies() {
        MobSpawner spawner = new GameObject("MobSpawner").AddComponent<MobSpawner>();
        spawner.transform.position = new Vector3(3, 4);
        spawner.mob = new GameObject("Mob");
        spawner.mob.SetActive(false);
        spawner.waveSize = 2;
        spawner.waveInterval = 1;
        spawner.mobInterval = 0.1f;
        spawner.xScale = -1;
        // With waveInterval 1, the first mob appears on frame 51 and the second 10 frames (0.1 s)
        // later. A third appears on frame 101 and starts the next wave.
        Step(50);
        Assert.Equal(0, Count("Mob(Clone)"));
        Step();
        Assert.Equal(1, Count("Mob(Clone)"));
        Step(10);
        Assert.Equal(2, Count("Mob(Clone)"));
        Step(40);
        Assert.Equal(3, Count("Mob(Clone)"));
        // Each copy is placed at the spawner and takes xScale as its x scale.
        Assert.All(Engine.Objects.Where(o => o.name == "Mob(Clone)"), o => {
            Assert.Equal(new Vector3(3, 4), o.transform.position);
            Assert.Equal(-1, o.transform.localScale.x);
        });
    }

    [Fact]
    public void BulletDropsTheBoulder() {
        Rigidbody boulder = Body("Boulder", 0, 5);
        boulder.gameObject.AddComponent<BoulderyBould>();
        // Five frames with nothing overlapping leave the boulder held in place until a bullet
        // overlaps it.
        Step(5);
        Body("Bullet", 0, 5);
        Step(5);
        Assert.True(boulder.useGravity);
        Assert.True(boulder.transform.position.y < 5);
    }

    [Fact]
    public void BoulderBreaksTheBarrier() {
        Body("Boulder", 0, 0.9f);
        Box("Barrier", 0, 0).AddComponent<CrashyCrash>();
        Step();
        // The boulder at y 0.9 and the barrier at 0, both 1 tall, overlap by 0.1, and the contact
        // removes both objects.
        Assert.Empty(Engine.Objects);
    }

    [Fact]
    public void BoulderFillsTheRift() {
        GameObject rift = Box("Rift", 0, 0, 3, 1, true);
        rift.AddComponent<Rift>();
        GameObject fill = Box("Fill", 0, 0, 3);
        fill.transform.parent = rift.transform;
        // The fill starts hidden and not solid. A boulder entering the rift is removed and turns
        // both on.
        fill.GetComponent<BoxCollider>().enabled = false;
        fill.AddComponent<SpriteRenderer>().enabled = false;
        Body("Boulder", 0, 0);
        Step();
        Assert.Equal(0, Count("Boulder"));
        Assert.True(fill.GetComponent<SpriteRenderer>().enabled && fill.GetComponent<BoxCollider>().enabled);
    }

    static ParticleSystem.Particle[] Pulled(Transform target) {
        ParticleSystem system = new GameObject("Particles").AddComponent<ParticleSystem>();
        ParticleSystem.EmissionModule emission = system.emission;
        // No emission, so the only particles are the two placed by hand.
        emission.rateOverTime = 0;
        ParticleBehavior pull = system.gameObject.AddComponent<ParticleBehavior>();
        pull.target = target;
        pull.AffectDistance = 2;
        Step();
        // Particles at x 3 and x 1 around a target at the origin. With AffectDistance 2, only the
        // one at x 1 is in range.
        system.SetParticles(new[] { 3, 1 }.Select(x => new ParticleSystem.Particle { position = new Vector3(x, 0), remainingLifetime = 3 }).ToArray(), 2);
        Step();
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[2];
        system.GetParticles(particles);
        return particles;
    }

    [Fact]
    public void ParticlesWithinAffectDistanceArePulledToTheTarget() {
        ParticleSystem.Particle[] particles = Pulled(new GameObject("Target").transform);
        Assert.Equal(new Vector3(), particles[0].velocity);
        // The particle at x 1 moves toward the target at 0. The one at x 3 is 3 units away and
        // keeps zero velocity.
        Assert.True(particles[1].velocity.x < 0);
    }

    [Fact]
    public void ParticlesWithoutTargetAreLeftAlone() {
        // A null target leaves both particles with zero velocity.
        Assert.All(Pulled(null), p => Assert.Equal(new Vector3(), p.velocity));
    }

    static ParticleStorm Storm(bool storm, bool calm) {
        ParticleStorm weather = new GameObject("Storm").AddComponent<ParticleStorm>();
        weather.gameObject.AddComponent<ParticleSystem>();
        Step();
        weather.initStorm = storm;
        weather.initNormal = calm;
        // The flags are set after a first step, so the component sees them on the following frame.
        Step();
        return weather;
    }

    static void AssertSettings(ParticleSystem system, float gravity, float strength, float amount, float frequency, float rate, bool modules) {
        Assert.Equal(new[] { gravity, strength, amount, frequency, rate }, new[] { system.main.gravityModifier, system.noise.strength, system.noise.positionAmount, system.noise.frequency, system.emission.rateOverTime });
        Assert.Equal(modules, system.forceOverLifetime.enabled);
        Assert.Equal(modules, system.velocityOverLifetime.enabled);
    }

    [Fact]
    public void StormThenCalmApplyTheirSettingsOnce() {
        ParticleStorm weather = Storm(true, false);
        ParticleSystem system = weather.GetComponent<ParticleSystem>();
        AssertSettings(system, 0.4f, 1.5f, 2, 0.65f, 150, true);
        // The flag is cleared once its settings are applied, so they are written only once.
        Assert.False(weather.initStorm);
        weather.initNormal = true;
        Step();
        AssertSettings(system, 0.02f, 1, 1.5f, 0.2f, 50, false);
        Assert.False(weather.initNormal);
    }

    [Fact]
    public void StormAndCalmInOneFrameEndCalm() {
        // With both flags set in the same frame the calm values remain, so the calm settings are
        // applied after the storm ones.
        AssertSettings(Storm(true, true).GetComponent<ParticleSystem>(), 0.02f, 1, 1.5f, 0.2f, 50, false);
    }
}
