using Pathfinding;
using UnityEngine;

public class PathfindingGrid : MonoBehaviour
{
    float gridDensity = 7;
    Pathfinding.AstarData data;
    Pathfinding.GridGraph gg;
    public void Start()
    {
        data = AstarPath.active.data;
        // Every instance adds its own graph, and each Scan rescans all graphs in the scene.
        gg = data.AddGraph(typeof(Pathfinding.GridGraph)) as GridGraph;

        //Configuracion de gridgraph
        gg.aspectRatio = 1f;
        gg.collision.use2D = true;
        gg.collision.collisionCheck = true;
        gg.collision.mask = LayerMask.GetMask("Obstacle", "Default");
        // Rotates the graph to lie on the 2D XY plane instead of the default XZ.
        gg.rotation = new Vector3(gg.rotation.y - 90, 270, 90);

        //Distintos datos relevantes a la hora de calcular el tamaño de nuestro navigation grid.
        float scale = 1f;
        if (GetComponentInParent<Room>() != null)
        {
            scale = GetComponentInParent<Room>().gameObject.transform.localScale.x;
        }
        int roomBaseWidth = 6;
        int roomBaseHeight = 6;
        // A 6-unit room at scale 1 and density 7 gives 42 nodes per side, each 1/7 unit wide.
        int width = (int)(roomBaseWidth * scale * gridDensity);
        int depth = (int)(roomBaseHeight * scale * gridDensity);
        float nodeSize = 1 / gridDensity;

        // Requires a parent transform; the grid centers on it, not on this object.
        gg.center = transform.parent.position; //Marcamos el centro de scan del graph en la posicion del objeto

        gg.SetDimensions(width, depth, nodeSize);
        AstarPath.active.Scan();
    }
}
