// Stand-in for the Unity engine: a particle system that emits, moves and ages its particles; the
// modules hold their settings and write through to their system.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public class ParticleSystem : Component {
        public struct Particle {
            public Vector3 position;
            public Vector3 velocity;
            public float remainingLifetime;
        }

        public struct MainModule {
            internal ParticleSystem system;
            public float gravityModifier { get => system.gravityModifier; set => system.gravityModifier = value; }
        }

        public struct NoiseModule {
            internal ParticleSystem system;
            public float strength { get => system.noiseStrength; set => system.noiseStrength = value; }
            public float positionAmount { get => system.noisePositionAmount; set => system.noisePositionAmount = value; }
            public float frequency { get => system.noiseFrequency; set => system.noiseFrequency = value; }
        }

        public struct EmissionModule {
            internal ParticleSystem system;
            public float rateOverTime { get => system.rateOverTime; set => system.rateOverTime = value; }
        }

        public struct ForceOverLifetimeModule {
            internal ParticleSystem system;
            public bool enabled { get => system.forceEnabled; set => system.forceEnabled = value; }
        }

        public struct VelocityOverLifetimeModule {
            internal ParticleSystem system;
            public bool enabled { get => system.velocityEnabled; set => system.velocityEnabled = value; }
        }

        float gravityModifier, noiseStrength = 1, noisePositionAmount = 1, noiseFrequency = 0.5f, rateOverTime = 10, toEmit;
        bool forceEnabled, velocityEnabled;
        List<Particle> particles = new List<Particle>();

        public MainModule main => new MainModule { system = this };
        public NoiseModule noise => new NoiseModule { system = this };
        public EmissionModule emission => new EmissionModule { system = this };
        public ForceOverLifetimeModule forceOverLifetime => new ForceOverLifetimeModule { system = this };
        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule { system = this };

        public int particleCount => particles.Count;

        public int GetParticles(Particle[] buffer) {
            int n = Math.Min(buffer.Length, particles.Count);
            particles.CopyTo(0, buffer, 0, n);
            return n;
        }

        public void SetParticles(Particle[] buffer, int size) {
            particles = new List<Particle>(buffer[..size]);
        }

        // Emits rateOverTime a second at its position with 5 s to live, then moves, pulls and ages
        // every particle.
        internal void Step(float dt) {
            for(toEmit += rateOverTime * dt; toEmit >= 1; toEmit--) particles.Add(new Particle { position = transform.position, remainingLifetime = 5 });
            for(int i = 0; i < particles.Count; i++) {
                Particle p = particles[i];
                p.position += p.velocity * dt;
                p.velocity += Physics.gravity * (gravityModifier * dt);
                p.remainingLifetime -= dt;
                particles[i] = p;
            }
            particles.RemoveAll(p => p.remainingLifetime <= 0);
        }
    }
}
