/*
 * Plays level 1 of the built scene through Play's helpers and checks the key loop: rooms wake
 * their enemies' AI while the player stands inside and put it to sleep when the player leaves, the
 * key holder alone drops the orb when punched to death, and touching the orb gives the player a
 * KeyHolder and changes the portal's sprite. The portal then loads the next scene only for a key
 * holder. Each test begins with Start, which resets the level to 1, rebuilds the scene from a seed
 * and runs one frame, so no state carries over between tests.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.U2D;
using Xunit;
using static Play;

public class KeyTests
{
    /// <summary>
    /// Gathers the enabled flag of each RangedAI, MeleeAI and ShieldAI under the room, which is how
    /// these tests read awake or asleep. For a room with none of them the array is empty and
    /// Assert.All passes on it vacuously.
    /// </summary>
    static bool[] Awake(Room room)
    {
        return room.GetComponentsInChildren<Behaviour>().Where(b => b is RangedAI || b is MeleeAI || b is ShieldAI).Select(b => b.enabled).ToArray();
    }

    [Fact]
    public void EnteringARoomWakesItsEnemiesAndLeavingPutsThemToSleep()
    {
        Start(1);
        // The first room not yet visited, so that the player's entry below is its first visit.
        Room room = Object.FindObjectsOfType<Room>().First(r => !r.hasBeenVisited);
        Vector3 home = Player.transform.position;
        Assert.All(Awake(room), Assert.False);
        // Hands the room an enemy's collider as if the enemy had walked in: only the player's
        // entry counts, so the room stays unvisited and its AI asleep.
        room.OnTriggerEnter2D(room.GetComponentInChildren<Enemy>().GetComponent<Collider2D>());
        Assert.False(room.hasBeenVisited);
        Assert.All(Awake(room), Assert.False);

        // Moving the player onto the room's centre and running one frame lets the frame send the
        // trigger message, which must mark the visit, wake every AI and leave the sprite shape's
        // object on the Rooms layer.
        Player.transform.position = room.transform.position;
        Frames(1);
        Assert.True(room.hasBeenVisited);
        Assert.All(Awake(room), Assert.True);
        Assert.Equal(LayerMask.NameToLayer("Rooms"), room.GetComponentInChildren<SpriteShapeController>().gameObject.layer);
        Player.transform.position = home;
        Frames(1);
        Assert.All(Awake(room), Assert.False);

        // Leaving after a kill still puts the survivor to sleep.
        PunchToDeath(room.GetComponentInChildren<Enemy>());
        // PunchToDeath stands the player beside the enemy inside the room, so the room is entered
        // again; at least one surviving AI must be enabled at this point.
        Assert.Contains(true, Awake(room));
        Player.transform.position = home;
        Frames(1);
        Assert.All(Awake(room), Assert.False);
    }

    [Fact]
    public void TheKeyHolderDropsTheOrbWhereItDiesAndOthersDropNothing()
    {
        Start(1);
        // The enemy carrying KeyHolder, and any other enemy; the other one dies first so that its
        // death can be checked to leave no OrbPickup.
        Enemy keyHolder = Object.FindObjectOfType<KeyHolder>().GetComponent<Enemy>();
        Enemy other = Object.FindObjectsOfType<Enemy>().First(e => e != keyHolder);
        PunchToDeath(other);
        Assert.True(other == null);
        Assert.Null(Object.FindObjectOfType<OrbPickup>());

        // The orb must appear exactly where the key holder stood, so the position is saved before
        // the punches.
        Vector3 spot = keyHolder.transform.position;
        PunchToDeath(keyHolder);
        Assert.True(keyHolder == null);
        Assert.Equal(spot, Object.FindObjectOfType<OrbPickup>().transform.position);
    }

    [Fact]
    public void TouchingTheOrbGivesThePlayerTheKeyAndOpensThePortal()
    {
        Start(1);
        // Killing the key holder drops the orb; the player holds no KeyHolder until it steps onto
        // the orb and one frame passes.
        PunchToDeath(Object.FindObjectOfType<KeyHolder>().GetComponent<Enemy>());
        OrbPickup orb = Object.FindObjectOfType<OrbPickup>();
        Portal portal = Object.FindObjectOfType<Portal>();
        Assert.Null(Player.GetComponent<KeyHolder>());
        Player.transform.position = orb.transform.position;
        Frames(1);
        Assert.NotNull(Player.GetComponent<KeyHolder>());
        // The portal's renderer must now show the sprite held in the portal's private sprite
        // field, read through Play.Field.
        Assert.Same(Field(portal, "sprite"), portal.GetComponentInChildren<SpriteRenderer>().sprite);
        Assert.True(orb == null);
    }

    [Theory]
    [InlineData(1, "sce_Loading", 2)]
    [InlineData(5, "sce_MainMenu", 5)]
    public void ThePortalTakesOnlyThePlayerWithTheKeyOn(int level, string scene, int nextLevel)
    {
        Start(1);
        // Set after Start, which resets the level to 1: from level 1 the portal loads sce_Loading
        // and the level becomes 2, from level 5 it loads sce_MainMenu and the level reads 5
        // afterwards.
        RelevantInfo.level = level;
        Vector3 portal = Object.FindObjectOfType<Portal>().transform.position;
        // Standing far away for a frame first lets the next frame see the player arrive on the
        // portal.
        Player.transform.position = new Vector3(100, 100, 0);
        Frames(1);
        Player.transform.position = portal;
        // Without the key the portal prints its refusal and Host.LoadedScene stays null, so no
        // scene load was asked for.
        Assert.Contains("No tienes la llave!", Output(() => Frames(1)));
        Assert.Null(Host.LoadedScene);

        Player.transform.position = new Vector3(100, 100, 0);
        Frames(1);
        Player.AddComponent<KeyHolder>();
        Player.transform.position = portal;
        Assert.Contains("Loaded scene " + scene, Output(() => Frames(1)));
        Assert.Equal(nextLevel, RelevantInfo.level);
        // The load ends the current scene at the end of that frame, so no Level is left.
        Assert.Null(Object.FindObjectOfType<Level>());
    }

    [Fact]
    public void TheKeyNeverLandsInTheFirstRoom()
    {
        // Seed 0, then thirty fresh levels from the generator's private GenerateLevel; each time,
        // the first room, read from the Level's private field, must not hold the key holder.
        Start(0);
        var generator = Object.FindObjectOfType<LevelGenerator>();
        for (int i = 0; i < 30; i++)
        {
            Button(generator, "GenerateLevel");
            Room firstRoom = (Room)Field(Object.FindObjectOfType<Level>(), "firstRoom");
            Assert.NotSame(firstRoom, Object.FindObjectOfType<KeyHolder>().GetComponentInParent<Room>());
        }
    }
}
