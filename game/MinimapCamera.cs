using UnityEngine;

public class MinimapCamera : MonoBehaviour
{
    /// <summary>
    /// Moves over the centre of the generated rooms, keeping its own z.
    /// </summary>
    public void Centralize()
    {
        Room[] rooms = FindObjectsOfType<Room>();
        Vector3 sum = Vector3.zero;
        foreach (Room room in rooms)
        {
            sum += room.transform.position;
        }
        Vector3 centre = sum / rooms.Length;
        transform.position = new Vector3(centre.x, centre.y, transform.position.z);
    }
}
