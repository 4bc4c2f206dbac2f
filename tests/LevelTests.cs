/*
 * Checks the procedural level. Built from a seed, the scene gives rooms whose passages pair up in
 * opposite directions, and each room shows a layout whose name matches its passages. The key
 * holder and all enemies stay out of the first room, the player starts there, and the minimap
 * camera sits at the rooms' mean position. The generator's inspector buttons, called by
 * reflection, replace or clear the level. A second test drives the RoomPool directly with every
 * ordered set of one to three directions and with all four.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class LevelTests
{
    /// <summary>
    /// Layout name prefix by passage count, so Ways[2] is twoWays; index 0 is empty and would match
    /// any name.
    /// </summary>
    static readonly string[] Ways = { "", "oneWay", "twoWays", "threeWays", "fourWays" };

    // The example names each layout after its pool array, e.g. twoWaysNorthEast.
    static void AssertLayoutFits(GameObject layout, ICollection<LevelDirection> directions)
    {
        Assert.StartsWith(Ways[directions.Count], layout.name);
        // With all four directions the prefix alone identifies the layout, so direction names are
        // checked only for one to three passages; {South, West} must find both South and West in
        // the name.
        if (directions.Count < 4)
            Assert.All(directions, direction => Assert.Contains(direction.ToString(), layout.name));
    }

    [Fact]
    public void SceneGeneratesALevelThatTheButtonsReplaceAndRemove()
    {
        Start(7);
        Level level = UnityEngine.Object.FindObjectOfType<Level>();
        var firstRoom = (Room)Field(level, "firstRoom");
        Room[] rooms = UnityEngine.Object.FindObjectsOfType<Room>();
        Assert.True(rooms.Length >= 2);
        foreach (Room room in rooms)
        {
            // Every passage needs a partner in the other room that points back here in the
            // opposite direction, so a North passage pairs with a South one.
            foreach (LevelPassage passage in room.passages)
                Assert.Contains(passage.otherRoom.passages, back => back.otherRoom == room && back.direction == passage.direction.GetOpposite());
            AssertLayoutFits(room.GetComponentInChildren<RoomVisuals>().gameObject, room.passages.Select(p => p.direction).ToList());
        }
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<Portal>().transform.parent.GetComponent<Room>());
        // Assert.Single also requires exactly one KeyHolder in the whole level.
        Assert.NotSame(firstRoom, Assert.Single(UnityEngine.Object.FindObjectsOfType<KeyHolder>()).GetComponentInParent<Room>());
        Assert.Empty(firstRoom.GetComponentsInChildren<Enemy>());
        Assert.Equal(firstRoom.transform.position, Player.transform.position);
        Vector3 minimap = UnityEngine.Object.FindObjectOfType<MinimapCamera>().transform.position;
        // The minimap camera's x and y must equal the mean of the room centres to three decimal
        // places.
        Assert.Equal(rooms.Average(r => r.transform.position.x), minimap.x, 3);
        Assert.Equal(rooms.Average(r => r.transform.position.y), minimap.y, 3);

        var generator = UnityEngine.Object.FindObjectOfType<LevelGenerator>();
        Button(generator, "GenerateLevel");
        // After GenerateLevel the old Level object must be destroyed and a new one must exist.
        Assert.True(level == null);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<Level>());
        Button(generator, "ClearLevel");
        Assert.Null(UnityEngine.Object.FindObjectOfType<Room>());
    }

    [Fact]
    public void RoomPoolPicksTheLayoutOfEachPassageSetInAnyOrder()
    {
        // Uses the pool alone, without building a scene or running a frame.
        RoomPool pool = GameScene.Pool();
        var all = (LevelDirection[])Enum.GetValues(typeof(LevelDirection));
        foreach (LevelDirection a in all)
        {
            AssertLayoutFits(pool.getRandomRoom(a), new[] { a });
            foreach (LevelDirection b in all)
            {
                // A repeated direction makes no valid set, so the pool must return null; every
                // ordered pair and triple is tried, so argument order is covered as well.
                if (a == b)
                    Assert.Null(pool.getRandomRoom(a, b));
                else
                    AssertLayoutFits(pool.getRandomRoom(a, b), new[] { a, b });
                foreach (LevelDirection c in all)
                {
                    if (a == b || b == c || a == c)
                        Assert.Null(pool.getRandomRoom(a, b, c));
                    else
                        AssertLayoutFits(pool.getRandomRoom(a, b, c), new[] { a, b, c });
                }
            }
        }
        // All four directions in scrambled order must still give the fourWays layout.
        AssertLayoutFits(pool.getRandomRoom(all[3], all[1], all[0], all[2]), all);
        // A value outside the four enum members must throw, and Assert.Throws accepts only the
        // exact type Exception, not a subclass.
        Assert.Throws<Exception>(() => pool.getRandomRoom((LevelDirection)4));
    }
}
