/*
 * Drives the camera, door and level-manager components through whole scenes built with Scene's
 * helpers, stepping the engine frame by frame and checking positions, enabled flags and audio
 * clips. Camera and Level1 build the shared fixtures and set only the fields the tests depend on.
 * Controls takes a snapshot of three player switches so that one Assert.All can check them
 * together. Every test relies on the Scene constructor having reset the engine before it starts.
 */
using UnityEngine;
using Xunit;

public class LevelTests : Scene {
    static CameraScript Camera() {
        CameraScript camera = new GameObject("Camera").AddComponent<CameraScript>();
        // Two stops 10 units apart at z -10. With panSpeed 1 the tests see x reach 2 after one
        // frame of panning, and they wait 12 frames before checking a full pan.
        camera.positions = new[] { new Vector3(0, 0, -10), new Vector3(10, 0, -10) };
        camera.panSpeed = 1;
        // Gives the camera a starting clip so the door tests can tell whether it was replaced.
        camera.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
        return camera;
    }

    static Lvl1_manager Level1(EdgeCollider2D startPath, EdgeCollider2D waterPath) {
        // The box is 1 tall at y -1.7, so its top is at -1.2, which is where the feet of a
        // 2.4-tall player centred at y 0 rest.
        Box("Ground", 0, -1.7f, 100);
        Lvl1_manager manager = new GameObject("Lvl1_manager").AddComponent<Lvl1_manager>();
        manager.startPath = startPath;
        manager.waterPath = waterPath;
        manager.speed = 5;
        return manager;
    }

    // Whether the player's controls, shooting and gravity are on.
    static bool[] Controls(Rigidbody player) {
        return new[] { player.GetComponent<PlayerControls>().enabled, player.GetComponent<Shootyshoots>().enabled, player.useGravity };
    }

    [Fact]
    public void CameraSnapsPansDropsRequestsWhilePanningAndWraps() {
        CameraScript camera = Camera();
        Step();
        Assert.Equal(new Vector3(0, 0, -10), camera.transform.position);
        // The second call comes while the first pan is still under way, and the camera stopping at
        // x 10 shows that the second call is dropped.
        camera.PanToNext();
        camera.PanToNext();
        Step();
        Assert.Equal(2, camera.transform.position.x, 3);
        Step(10);
        Assert.Equal(new Vector3(10, 0, -10), camera.transform.position);
        // From the last stop, the next pan wraps back to the first stop at x 0.
        camera.PanToNext();
        Step(12);
        Assert.Equal(0, camera.transform.position.x, 3);
    }

    [Fact]
    public void DoorPansWarpsAndPlaysMusic() {
        CameraScript camera = Camera();
        // A trigger box at the player's spawn point, so the overlap fires on the first frame.
        NextDoor door = Box("Door", 0, 0, 1, 1, true).AddComponent<NextDoor>();
        door.music = new AudioClip { name = "Level2Music" };
        door.warp = true;
        door.warpPos = new Vector3(5, 0);
        Rigidbody player = Body("Player", 0, 0);
        Step(12);
        // The door moves the player to warpPos (5,0) while the camera pans on to its second stop.
        Assert.Equal(new Vector3(5, 0, 0), player.transform.position);
        Assert.Equal(10, camera.transform.position.x, 3);
        Assert.Same(door.music, camera.GetComponent<AudioSource>().clip);
    }

    [Fact]
    public void DoorPansOnFirstUseOnlyAndKeepsTheClipWithoutMusic() {
        CameraScript camera = Camera();
        AudioClip clip = camera.GetComponent<AudioSource>().clip;
        // With no music set, the door must leave the camera's starting clip in place.
        Box("Door", 0, 0, 1, 1, true).AddComponent<NextDoor>();
        Rigidbody player = Body("Player", 0, 0);
        Step(12);
        // Leaving the door and stepping back onto it gives the door a second use. The camera
        // staying at x 10 instead of wrapping to 0 shows that the pan fires only once.
        player.transform.position = new Vector3(3, 0);
        Step();
        player.transform.position = new Vector3(0, 0);
        Step(12);
        Assert.Equal(10, camera.transform.position.x, 3);
        Assert.Same(clip, camera.GetComponent<AudioSource>().clip);
    }

    [Fact]
    public void OpeningWalkWaitsThenWalksStartPath() {
        Rigidbody player = Player(0, 0);
        // The start path runs from (2,0) to (0,0). The player starts at (0,0) and ends near (2,0),
        // so the points are walked from last to first.
        Level1(Path(2, 0, 0, 0), Path(0, 0));
        Step();
        Assert.All(Controls(player), Assert.False);
        // After 99 frames x is still 0, so the walk has not begun. By frame 129 the walk is done
        // and all three controls are back on.
        Step(98);
        Assert.Equal(0, player.transform.position.x, 3);
        Step(30);
        Assert.True(Near(new Vector3(2, 0), player.transform.position));
        Assert.All(Controls(player), Assert.True);
    }

    [Fact]
    public void WaterTriggerWalksWaterPathBackwardsOnce() {
        Rigidbody player = Player(0, 0);
        TriggeryTrigg trigger = Box("Water", 5, 0, 1, 1, true).AddComponent<TriggeryTrigg>();
        trigger.manager = Level1(Path(0, 0), Path(9, 0, 7, 2, 5, 0));
        // Gives the opening walk along the one-point start path time to wait and finish before the
        // player is placed on the water trigger.
        Step(110);
        player.transform.position = new Vector3(5, 0);
        Step();
        // The trigger turns off its own collider, which is why the later return to (5,0) starts no
        // second walk.
        Assert.False(trigger.GetComponent<BoxCollider>().enabled);
        Assert.All(Controls(player), Assert.False);
        Step(20);
        // A y above 1 means the player is passing the middle point (7,2), on the way from (5,0) to
        // (9,0).
        Assert.True(player.transform.position.y > 1);
        Step(40);
        Assert.InRange(player.transform.position.x, 8.9f, 9.1f);
        Assert.All(Controls(player), Assert.True);
        // Back on the trigger spot, the player stays at x 5 for 60 frames, because the trigger
        // fires only once.
        player.transform.position = new Vector3(5, 0);
        Step(60);
        Assert.Equal(5, player.transform.position.x, 3);
    }

    [Fact]
    public void OnlyThePlayerStartsTheEndWalkAtDepthTwo() {
        Rigidbody player = Player(-5, 0);
        Level_2_Manager manager = new GameObject("Level_2_Manager").AddComponent<Level_2_Manager>();
        manager.endPath = Path(1, 0, 3, 2);
        manager.speed = 5;
        Box("End", 0, 0, 1, 1, true).AddComponent<TriggeryTrigg2>().manager = manager;
        // A bullet body sits on the End trigger from the start. Controls that are still on after
        // five frames show that it starts nothing.
        Body("Bullet", 0, 0);
        Step(5);
        Assert.All(Controls(player), Assert.True);
        player.transform.position = new Vector3(0, 0);
        Step(60);
        // The player ends at endPath's last point (3,2) with z set to 2, and its controls stay
        // off.
        Assert.True(Near(new Vector3(3, 2, 2), player.transform.position));
        Assert.All(Controls(player), Assert.False);
    }
}
