/*
 * Base for every test class. Its constructor resets the shared Engine, and its static helpers
 * build scene objects and advance or query the engine. Body and Player extend Box, which names and
 * tags each object with the same string, and Count and the tests' tag lookups match on that
 * string. Tests run one at a time because they share one static Engine.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds its own scene from the real components, as a level would.
/// </summary>
public abstract class Scene {
    protected Scene() {
        // xUnit creates a fresh instance for each test, so this reset runs before every test and
        // no objects survive from an earlier one.
        Engine.Reset();
    }

    protected static void Step(int frames = 1) {
        for(; frames > 0; frames--) Engine.Step();
    }

    protected static GameObject Box(string tag, float x, float y, float width = 1, float height = 1, bool trigger = false) {
        GameObject o = new GameObject(tag) { tag = tag };
        o.transform.position = new Vector3(x, y);
        BoxCollider box = o.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, 1);
        box.isTrigger = trigger;
        return o;
    }

    protected static Rigidbody Body(string tag, float x, float y, float height = 1) {
        Rigidbody body = Box(tag, x, y, 1, height).AddComponent<Rigidbody>();
        body.useGravity = false;
        return body;
    }

    /// <summary>
    /// 2.4 tall, so its pivot stands PlayerControls.Height above its feet.
    /// </summary>
    protected static Rigidbody Player(float x, float y) {
        Rigidbody body = Body("Player", x, y, 2.4f);
        body.useGravity = true;
        body.gameObject.AddComponent<PlayerControls>();
        body.gameObject.AddComponent<Shootyshoots>();
        return body;
    }

    protected static EdgeCollider2D Path(params float[] xy) {
        EdgeCollider2D path = new GameObject("Path").AddComponent<EdgeCollider2D>();
        // Pairs the flat list into points: (2,0,0,0) gives (2,0) and (0,0). Integer division drops
        // an odd trailing value.
        path.points = Enumerable.Range(0, xy.Length / 2).Select(i => new Vector2(xy[2 * i], xy[2 * i + 1])).ToArray();
        return path;
    }

    protected static bool Near(Vector3 a, Vector3 b) {
        return Vector3.Distance(a, b) < 0.1f;
    }

    protected static int Count(string name) {
        // Matches whole names, so copies are counted by names such as Bullet(Clone) and the
        // originals are never counted.
        return Engine.Objects.Count(o => o.name == name);
    }
}
