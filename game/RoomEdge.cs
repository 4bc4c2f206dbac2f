/*
 * Base for a link from a room to another room on one side. Initialize stores both rooms, registers
 * itself in the room's edge slot for that direction, and sits at the room's origin.
 */
using UnityEngine;

public abstract class RoomEdge : MonoBehaviour {
    public Room room;
    public Room otherRoom;
    public LevelDirection direction;

    public void Initialize (Room room, Room otherRoom, LevelDirection direction) {
        this.room = room;
        this.otherRoom = otherRoom;
        this.direction = direction;
        room.SetEdge(direction, this);

        transform.parent = room.transform;
        transform.localPosition = Vector3.zero;
    }
}
