// Stand-ins for the packages that the game's scripts use: DOTween (DG.Tweening), Cinemachine,
// NaughtyAttributes and the A* pathfinding package (AstarPath, Pathfinding). Each does the small
// part of the work that the scripts rely on; see ../shared/engine.md.
using System;
using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using UnityEngine;

namespace DG.Tweening
{
    // Moves a float linearly to the end value over the duration, one tick a frame.
    public class Tween
    {
        internal static readonly List<Tween> active = new List<Tween>();
        readonly Action<float> setter;
        readonly float start, end, duration;
        float elapsed;

        internal Tween(float start, float end, float duration, Action<float> setter)
        {
            this.start = start;
            this.end = end;
            this.duration = duration;
            this.setter = setter;
        }

        internal void Tick()
        {
            elapsed += Time.deltaTime;
            setter(start + (end - start) * Mathf.Clamp01(elapsed / duration));
            if (IsComplete())
                Kill();
        }

        public void Kill() => active.Remove(this);

        public bool IsComplete() => elapsed >= duration;
    }

    public static class DOTween
    {
        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            var tween = new Tween(getter(), endValue, duration, setter);
            Tween.active.Add(tween);
            return tween;
        }
    }
}

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform Follow;

        void Update()
        {
            if (Follow)
                transform.position = new Vector3(Follow.position.x, Follow.position.y, transform.position.z);
        }
    }
}

namespace NaughtyAttributes
{
    public class ButtonAttribute : Attribute { }

    public class RequiredAttribute : Attribute { }
}

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;
    public AstarData data = new AstarData();

    void Awake() => active = this;

    public void Scan()
    {
        foreach (GridGraph graph in data.graphs.OfType<GridGraph>())
            graph.Scan();
    }
}

namespace Pathfinding
{
    public class AstarData
    {
        public List<NavGraph> graphs = new List<NavGraph>();

        public NavGraph AddGraph(Type type)
        {
            var graph = (NavGraph)Activator.CreateInstance(type);
            graphs.Add(graph);
            return graph;
        }
    }

    public class NavGraph { }

    public class GraphCollision
    {
        public bool use2D, collisionCheck;
        public LayerMask mask;
    }

    public class GridNode
    {
        public Vector3 position;
        public bool Walkable;
    }

    // Nodes lie in the XY plane around center, row by row.
    public class GridGraph : NavGraph
    {
        public float aspectRatio = 1, nodeSize = 1;
        public int width, depth;
        public Vector3 rotation, center;
        public GraphCollision collision = new GraphCollision();
        public GridNode[] nodes = new GridNode[0];

        public void SetDimensions(int width, int depth, float nodeSize)
        {
            this.width = width;
            this.depth = depth;
            this.nodeSize = nodeSize;
        }

        // A node is walkable unless a solid collider on a layer of the mask overlaps its square.
        internal void Scan()
        {
            List<Collider2D> solid = Host.Find<Collider2D>()
                .Where(c => c.enabled && !c.isTrigger && (collision.mask & 1 << c.gameObject.layer) != 0).ToList();
            var square = new Vector2(nodeSize, nodeSize);
            nodes = new GridNode[width * depth];
            for (int z = 0; z < depth; z++)
            {
                for (int x = 0; x < width; x++)
                {
                    Vector3 position = center + new Vector3((x + 0.5f - width / 2f) * nodeSize, (z + 0.5f - depth / 2f) * nodeSize, 0);
                    nodes[z * width + x] = new GridNode { position = position, Walkable = !solid.Any(c => c.Overlaps(position, square)) };
                }
            }
        }
    }
}
