/*
 * Runs the player through input frames and checks movement, facing, the punch, camera shake, the
 * rewind and the follow camera. Held inputs are passed to Play.Frames by name, with an axis
 * written as Name=value. Each test starts fresh from seed 1. Private fields are reached by
 * reflection to find the punch hitbox and to turn on the rewind's debug output.
 */
using Cinemachine;
using Meltetia.Polish;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Xunit;
using static Play;

public class PlayerTests
{
    [Fact]
    public void AxesMoveThePlayerAtItsSpeedPastTheDeadzone()
    {
        Start(1);
        Vector3 start = Player.transform.position;
        // Sixty frames at full horizontal input must cover between 2.9 and 3 units.
        Frames(60, "Horizontal=1");
        Assert.InRange(Player.transform.position.x - start.x, 2.9f, 3f);
        // An axis value of 0.04 lies inside the deadzone and must leave y exactly unchanged.
        Frames(30, "Vertical=0.04");
        Assert.Equal(start.y, Player.transform.position.y);
        // (0.525 - 0.05) / 0.95 = half speed.
        Frames(60, "Vertical=0.525");
        Assert.InRange(Player.transform.position.y - start.y, 1.45f, 1.5f);
    }

    [Fact]
    public void PlayerFacesTheInputAndAwayFromTheRewindMotion()
    {
        Start(1);
        var facer = Player.GetComponent<PlayerCardinalFacer>();
        Frames(2, "Vertical=1");
        Assert.Equal(LevelDirection.North, facer.Facing);
        Frames(30, "Horizontal=1");
        // After the walk east, one frame with no input must keep the last facing rather than reset
        // it.
        Frames(1);
        Assert.Equal(LevelDirection.East, facer.Facing);
        // Rewinding west while the input points north.
        Frames(10, "Backspace", "Vertical=1");
        Assert.True(Player.GetComponent<Recall>().IsGoingBack);
        Assert.Equal(LevelDirection.East, facer.Facing);
        // Once Backspace is released the input decides again and turns the player north within two
        // frames.
        Frames(2, "Vertical=1");
        Assert.Equal(LevelDirection.North, facer.Facing);
    }

    [Fact]
    public void PunchHurtsTheEnemyInTheHitboxAndShakesTheCamera()
    {
        Start(1);
        var trauma = Object.FindObjectOfType<TraumaFactor>();
        var hitbox = (Collider2D)Field(Player.GetComponent<PlayerMeleeAttack>(), "hitbox");
        // A punch at the start spot hits nothing: the hitbox shows at once but trauma stays 0, and
        // six frames later the hitbox is hidden again.
        Frames(1, "Home");
        Assert.True(hitbox.gameObject.activeInHierarchy);
        Assert.Equal(0f, trauma.CurrentValue);
        Frames(6);
        Assert.False(hitbox.gameObject.activeInHierarchy);

        Enemy enemy = Object.FindObjectOfType<Enemy>();
        // Standing 0.75 units left of the enemy puts the hitbox on it, as PunchToDeath does; one
        // hit must leave 2 hit points and raise trauma to between 0.9 and 1.
        Player.transform.position = enemy.transform.position - new Vector3(0.75f, 0, 0);
        Frames(1, "Home");
        Assert.Equal(2, enemy.GetComponent<HP>().hitPoints);
        Assert.InRange(trauma.CurrentValue, 0.9f, 1f);
    }

    [Fact]
    public void TraumaShakesTheCameraUntilItDecays()
    {
        Start(1);
        var perlin = Object.FindObjectOfType<PerlinMovement>();
        Transform shake = perlin.transform;
        var trauma = shake.GetComponent<TraumaFactor>();
        // With full trauma, one frame must give the shaker a non-zero local offset and z rotation;
        // 30 frames later trauma must have decayed to 0 and the shake must be back at rest.
        trauma.AddTrauma(1);
        Frames(1);
        Assert.NotEqual(Vector3.zero, shake.localPosition);
        Assert.NotEqual(0f, shake.localRotation.z);
        Frames(30);
        Assert.Equal(0f, trauma.CurrentValue);
        Assert.Equal(Vector3.zero, shake.localPosition);
        Assert.Equal(Quaternion.identity, shake.localRotation);

        trauma.AddTrauma(1);
        Frames(1);
        // Destroying the PerlinMovement mid-shake must still return the transform to zero offset
        // and identity rotation after the next frame.
        Object.Destroy(perlin);
        Frames(1);
        Assert.Equal(Vector3.zero, shake.localPosition);
        Assert.Equal(Quaternion.identity, shake.localRotation);

        // Two shakers at the same strength move apart: each has its own seed.
        var first = new GameObject("A").AddComponent<PerlinMovement>();
        var second = new GameObject("B").AddComponent<PerlinMovement>();
        Frames(1);
        Assert.NotEqual(first.transform.localPosition, second.transform.localPosition);
    }

    [Fact]
    public void BackspaceRewindsThePlayerAlongItsSavedPositions()
    {
        Start(1);
        Vector3 start = Player.transform.position;
        var recall = Player.GetComponent<Recall>();
        var body = Player.GetComponent<Rigidbody2D>();
        var collider = Player.GetComponent<BoxCollider2D>();
        var aberration = Object.FindObjectOfType<PostProcessVolume>().profile.GetSetting<ChromaticAberration>();
        Frames(60, "Horizontal=1");
        float walked = Player.transform.position.x;
        // Turns on Recall's private debug flag, so the next frame must write text that starts with
        // double parentheses.
        typeof(Recall).GetField("debug", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(recall, true);
        Assert.Matches(@"^\(\(.+\)\)", Output(() => Frames(1)));

        // While Backspace is held the player rewinds: the body turns kinematic, the collider is
        // disabled, chromatic aberration rises above 0 and x falls back below the x reached by
        // walking.
        Frames(20, "Backspace");
        Assert.True(recall.IsGoingBack && body.isKinematic && !collider.enabled);
        Assert.True(aberration.intensity.value > 0);
        Assert.True(Player.transform.position.x < walked);
        // Held on after the saved points run out: the rewind stops at the oldest.
        Frames(200, "Backspace");
        Assert.False(recall.IsGoingBack);
        // The oldest saved point is the start position, matched to three decimals.
        Assert.Equal(start.x, Player.transform.position.x, 3);
        // Fifteen frames after the rewind ends, the body, the collider and the aberration must all
        // be back to normal.
        Frames(15);
        Assert.False(body.isKinematic);
        Assert.True(collider.enabled);
        Assert.Equal(0f, aberration.intensity.value);
    }

    [Fact]
    public void VirtualCameraFollowsThePlayer()
    {
        Start(1);
        var virtualCamera = Object.FindObjectOfType<CinemachineVirtualCamera>();
        // After the first frame the camera's Follow must point at the player and the player's
        // RegisterAtMainCameraFollow component must be gone.
        Assert.Same(Player.transform, virtualCamera.Follow);
        Assert.Null(Player.GetComponent<RegisterAtMainCameraFollow>());
        Frames(30, "Vertical=-1");
        // After thirty frames walking south the camera's y must match the player's exactly.
        Assert.Equal(Player.transform.position.y, virtualCamera.transform.position.y);
    }
}
