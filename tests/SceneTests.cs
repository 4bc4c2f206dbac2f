/*
 * Checks scene wiring after Start(1): one pathfinding grid scanned around each room's centre,
 * sprite sorting orders taken from height, one Event line for each Space press, and the sprite
 * shape's inspector button. Node picks the grid node nearest a point, comparing x and y only.
 */
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Pathfinding;
using UnityEngine;
using Xunit;
using static Play;

public class SceneTests
{
    static GridNode Node(GridGraph graph, Vector3 at)
    {
        return graph.nodes.OrderBy(n => Vector2.Distance(n.position, at)).First();
    }

    [Fact]
    public void EachLayoutScansAGridWhereItsObstacleBlocks()
    {
        Start(1);
        Room[] rooms = Object.FindObjectsOfType<Room>();
        GridGraph[] graphs = AstarPath.active.data.graphs.Cast<GridGraph>().ToArray();
        Assert.Equal(rooms.Length, graphs.Length);
        foreach (Room room in rooms)
        {
            Vector3 centre = room.transform.position;
            GridGraph graph = Assert.Single(graphs, g => g.center.Equals(centre));
            // 42 nodes of 1/7 unit span 6 units a side; the node 1.5 units up and right of the
            // centre must be blocked by the layout's obstacle, and the one 1.5 units down and left
            // must be open.
            Assert.Equal(42, graph.width);
            Assert.Equal(42, graph.depth);
            Assert.Equal(1 / 7f, graph.nodeSize, 5);
            Assert.False(Node(graph, centre + new Vector3(1.5f, 1.5f, 0)).Walkable);
            Assert.True(Node(graph, centre + new Vector3(-1.5f, -1.5f, 0)).Walkable);
        }
    }

    [Fact]
    public void SpritesAreOrderedByHeight()
    {
        Start(1);
        Frames(1, "Vertical=1");
        // Order is minus the height in thousandths, truncated: at y = 1.2345 it is -1234.
        int order = -(int)(Player.transform.position.y * 1000f);
        Assert.Equal(order, Player.GetComponentInChildren<SpriteRenderer>().sortingOrder);

        Enemy enemy = Object.FindObjectOfType<Enemy>();
        order = -(int)(enemy.transform.position.y * 1000f);
        // The enemy's first renderer must sit one order above its second, with the second at the
        // height-based order.
        Assert.Equal(new[] { order + 1, order }, enemy.GetComponentsInChildren<SpriteRenderer>().Select(s => s.sortingOrder));
    }

    [Fact]
    public void EachSpacePressPrintsEventOnce()
    {
        Start(1);
        string said = Output(() =>
        {
            // Space held for three frames, released, then pressed again makes two presses, so
            // exactly two lines may read Event.
            Frames(3, "Space");
            Frames(1);
            Frames(1, "Space");
        });
        Assert.Equal(2, Regex.Matches(said, "^Event$", RegexOptions.Multiline).Count);
    }

    [Fact]
    public void ShapeButtonRefreshesTheShape()
    {
        Start(1);
        // Passes if UpdateShape runs on every SpriteShapeRotationTest without throwing.
        foreach (SpriteShapeRotationTest shape in Object.FindObjectsOfType<SpriteShapeRotationTest>())
            Button(shape, "UpdateShape");
    }
}
