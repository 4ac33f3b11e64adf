/*
 * Exercises PlayerControls and Shootyshoots through simulated key holds: Input.Hold chooses the
 * keys held for the frames that follow, and an empty call holds none. StandingPlayer lands a
 * player on a ground box before each movement test. Jump holds Space for one frame, reads the
 * vertical speed, then releases the key and steps ten more frames.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : Scene {
    const int GroundLayer = 8;

    static Rigidbody StandingPlayer(int groundLayer, int jumpModifier = 0) {
        // The box is 1 tall at y -0.5, so its top is at 0, and a 2.4-tall player centred at 1.2
        // starts with its feet on it. The layer decides whether the ground mask matches this box.
        Box("Untagged", 0, -0.5f, 100).layer = groundLayer;
        Rigidbody player = Player(0, 1.2f);
        PlayerControls controls = player.GetComponent<PlayerControls>();
        // 1 << 8 = 256 selects layer 8 only, so a box left on layer 0 falls outside the mask.
        controls.ground = 1 << GroundLayer;
        controls.JumpModifier = jumpModifier;
        Step(5);
        return player;
    }

    static bool Jump(Rigidbody player) {
        Input.Hold(KeyCode.Space);
        Step();
        // Reads the velocity straight after the press frame. Exactly 8 counts as a jump, and any
        // other value counts as none.
        bool jumped = player.velocity.y == 8;
        Input.Hold();
        Step(10);
        return jumped;
    }

    [Fact]
    public void WalksStopsAndJumps() {
        Rigidbody player = StandingPlayer(GroundLayer);
        Input.Hold(KeyCode.D);
        Step(20);
        Assert.Equal(5, player.velocity.x, 3);
        Assert.True(player.transform.position.x > 1);
        Input.Hold();
        Step(2);
        // Two frames after release the speed has fallen from 5 to 3.4, which is 0.8 per frame, so
        // it reaches 0 well within the next 18 frames.
        Assert.Equal(3.4f, player.velocity.x, 3);
        Step(18);
        Assert.Equal(0, player.velocity.x);
        Input.Hold(KeyCode.D);
        Step();
        Input.Hold();
        Step(5);
        Assert.Equal(0, player.velocity.x);
        Assert.True(Jump(player));
    }

    [Fact]
    public void JumpModifierAllowsAirJumpsUntilGrounded() {
        // With JumpModifier 1 the player gets a second jump in the air. A third jump fails until
        // the 100-frame wait has brought the player back onto the ground.
        Rigidbody player = StandingPlayer(GroundLayer, 1);
        Assert.True(Jump(player));
        Assert.True(Jump(player));
        Assert.False(Jump(player));
        Step(100);
        Assert.True(Jump(player));
    }

    [Fact]
    public void GroundOffTheMaskDoesNotResetJumps() {
        // Ground on layer 0 is outside the mask. The first jump still works, but landing does not
        // restore it.
        Rigidbody player = StandingPlayer(0);
        Assert.True(Jump(player));
        Step(100);
        Assert.False(Jump(player));
    }

    [Fact]
    public void DescendsOnlyWithCanDescend() {
        Rigidbody stays = Player(0, 10), descends = Player(5, 10);
        descends.GetComponent<PlayerControls>().CanDescend = true;
        Input.Hold(KeyCode.S);
        Step();
        // One frame of gravity is -9.81 × 0.02. While S is held, CanDescend adds a further -0.5.
        Assert.Equal(-9.81f * 0.02f, stays.velocity.y, 3);
        Assert.Equal(-9.81f * 0.02f - 0.5f, descends.velocity.y, 3);
    }

    [Fact]
    public void ShootsAimedBulletsAtMostEveryFifthOfASecond() {
        Shootyshoots shooting = Body("Player", 0, 0).gameObject.AddComponent<Shootyshoots>();
        shooting.EmitterRotator = new GameObject("EmitterRotator");
        shooting.EmitterRotator.transform.parent = shooting.transform;
        shooting.BulletEmitter = new GameObject("BulletEmitter");
        shooting.BulletEmitter.transform.position = new Vector3(1, 0);
        shooting.BulletEmitter.transform.parent = shooting.EmitterRotator.transform;
        shooting.BulletPrefab = Body("Bullet", 0, 0, 0.2f).gameObject;
        shooting.BulletPrefab.SetActive(false);
        shooting.BulletSpeed = 10;
        // Holding Up and Right together aims at 45 degrees, so speed 10 splits into 10 × cos 45° ≈
        // 7.071 on each axis.
        Input.Hold(KeyCode.UpArrow, KeyCode.RightArrow);
        Step();
        Rigidbody bullet = GameObject.FindGameObjectWithTag("Bullet").GetComponent<Rigidbody>();
        Assert.Equal(7.071f, bullet.velocity.x, 3);
        Assert.Equal(7.071f, bullet.velocity.y, 3);
        // Five more frames bring no second shot, while fifteen do. At the 0.02-second frame the
        // descend test assumes, that is 0.12 s against 0.32 s, which fits a limit of one shot per
        // fifth of a second.
        Step(5);
        Assert.Equal(1, Count("Bullet(Clone)"));
        Step(10);
        Assert.Equal(2, Count("Bullet(Clone)"));
        Input.Hold();
        // After release, 114 more frames leave a single copy, so bullets are removed some time
        // after they are fired.
        Step(114);
        Assert.Equal(1, Count("Bullet(Clone)"));
    }
}
