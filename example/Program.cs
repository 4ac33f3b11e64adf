// Builds one level from the scripts in src, as a scene would, and plays it from standard input:
// each line is "<frames> [key ...]", the keys held for that many frames, then the time and where
// each active object is.
using System;
using System.Linq;
using UnityEngine;

static class Program {
    const int Ground = 8;

    static GameObject Box(string name, float x, float y, float width, float height, bool trigger = false) {
        GameObject o = new GameObject(name);
        o.transform.position = new Vector3(x, y);
        BoxCollider box = o.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, 1);
        box.isTrigger = trigger;
        return o;
    }

    static GameObject Child(string name, Transform parent, float x, float y) {
        GameObject o = new GameObject(name);
        o.transform.position = parent.position + new Vector3(x, y);
        o.transform.parent = parent;
        return o;
    }

    static EdgeCollider2D Path(GameObject o, params float[] xy) {
        EdgeCollider2D path = o.AddComponent<EdgeCollider2D>();
        path.points = Enumerable.Range(0, xy.Length / 2).Select(i => new Vector2(xy[2 * i], xy[2 * i + 1])).ToArray();
        return path;
    }

    static void Main() {
        Box("Ground", 2, -0.5f, 10, 1).layer = Ground;
        Box("Ground", 25, -0.5f, 26, 1).layer = Ground;

        GameObject player = Box("Player", -2, 1, 1, 2);
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        player.AddComponent<PlayerControls>().ground = 1 << Ground;
        Shootyshoots shooting = player.AddComponent<Shootyshoots>();
        shooting.EmitterRotator = Child("EmitterRotator", player.transform, 0, 0);
        shooting.BulletEmitter = Child("BulletEmitter", shooting.EmitterRotator.transform, 1, 0);
        shooting.BulletPrefab = Box("Bullet", 0, 0, 0.2f, 0.2f);
        shooting.BulletPrefab.tag = "Bullet";
        shooting.BulletPrefab.AddComponent<Rigidbody>().useGravity = false;
        shooting.BulletPrefab.SetActive(false);
        shooting.BulletSpeed = 15;

        GameObject camera = new GameObject("Camera");
        camera.AddComponent<Camera>();
        CameraScript cameraScript = camera.AddComponent<CameraScript>();
        cameraScript.positions = new[] { new Vector3(7, 4, -10), new Vector3(27, 4, -10) };
        cameraScript.panSpeed = 0.5f;
        camera.AddComponent<AudioSource>();
        NextDoor door = Box("Door", 18, 1, 1, 2, true).AddComponent<NextDoor>();
        door.music = new AudioClip { name = "Level2Music" };
        door.warp = true;
        door.warpPos = new Vector3(21, 1);

        Lvl1_manager level1 = new GameObject("Lvl1_manager").AddComponent<Lvl1_manager>();
        level1.speed = 3;
        level1.startPath = Path(level1.gameObject, 2, 1, -2, 1);
        level1.waterPath = Path(level1.gameObject, 13, 1, 9.5f, 3, 6, 1);
        Box("WaterTrigger", 5.5f, 1, 1, 2, true).AddComponent<TriggeryTrigg>().manager = level1;

        GameObject boulder = Box("Boulder", 25.5f, 5, 1, 1);
        boulder.tag = "Boulder";
        boulder.AddComponent<Rigidbody>().useGravity = false;
        boulder.AddComponent<BoulderyBould>();
        Box("Barrier", 25.5f, 1, 1, 2).AddComponent<CrashyCrash>();
        GameObject rift = Box("Rift", 39.5f, -0.5f, 3, 1, true);
        rift.AddComponent<Rift>();
        GameObject fill = Child("RiftFill", rift.transform, 0, 0);
        fill.layer = Ground;
        fill.AddComponent<SpriteRenderer>().enabled = false;
        BoxCollider walkable = fill.AddComponent<BoxCollider>();
        walkable.size = new Vector3(3, 1, 1);
        walkable.enabled = false;

        GameObject dove = Box("Dove", 0, 0, 1, 1, true);
        EnemyMovementDove movement = dove.AddComponent<EnemyMovementDove>();
        movement.xSpeed = 0.05f;
        movement.waveShortness = 1;
        movement.waveAmplitude = 0.05f;
        dove.SetActive(false);
        MobSpawner spawner = new GameObject("MobSpawner").AddComponent<MobSpawner>();
        spawner.transform.position = new Vector3(36, 3);
        spawner.mob = dove;
        spawner.waveSize = 2;
        spawner.waveInterval = 4;
        spawner.mobInterval = 0.5f;
        spawner.xScale = -1;

        Level_2_Manager level2 = new GameObject("Level_2_Manager").AddComponent<Level_2_Manager>();
        level2.speed = 3;
        level2.endPath = Path(level2.gameObject, 35, 1, 37, 3);
        Box("EndTrigger", 33.18f, 1, 1, 2, true).AddComponent<TriggeryTrigg2>().manager = level2;

        GameObject particles = new GameObject("Particles");
        particles.transform.position = new Vector3(3, 3);
        particles.AddComponent<ParticleSystem>();
        ParticleBehavior pull = particles.AddComponent<ParticleBehavior>();
        pull.target = player.transform;
        pull.AffectDistance = 3;
        particles.AddComponent<ParticleStorm>();

        string line;
        while((line = Console.ReadLine()) != null) {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if(words.Length == 0) continue;
            Input.Hold(words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray());
            for(int i = int.Parse(words[0]); i > 0; i--) Engine.Step();
            Console.WriteLine($"t = {Time.time:F2}");
            foreach(GameObject o in Engine.Objects) Console.WriteLine($"  {o.name} {o.transform.position}");
        }
    }
}
