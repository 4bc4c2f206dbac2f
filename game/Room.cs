/*
 * Represents one room of a generated level: it tracks one RoomEdge per direction, the passages
 * leading out, and whether the player has visited. RoomEdge.Initialize fills edge slots through
 * SetEdge, and RandomUninitializedDirection picks among slots still empty. ShowRoomsVisuals
 * instantiates a RoomPool prefab chosen by the passage count and directions. Player trigger enter
 * and exit are forwarded to the child RoomVisuals, and the first entry marks the room visited and
 * moves its sprite shape to the Rooms layer.
 */
using UnityEngine;
using Cinemachine;
using UnityEngine.U2D;
using System.Collections.Generic;
using System;

public class Room : MonoBehaviour {
    /// <summary>
    /// Indexed by (int)LevelDirection; a null slot means that direction has no edge yet.
    /// </summary>
    public RoomEdge[] edges = new RoomEdge[LevelDirections.Count];
    public List<LevelPassage> passages = new List<LevelPassage>();
    public RoomCoordinates coordinates;

    [SerializeField] LayerMask layer;

    public bool hasBeenVisited;

    /// <summary>
    /// Counts SetEdge calls rather than distinct slots, so setting one direction twice counts
    /// twice.
    /// </summary>
    int initializedEdgeCount;

    //calculate wall size
    public float RoomWidth => GetComponentInChildren<SpriteRenderer>().sprite.rect.width * transform.localScale.x * 0.01f;
    public float RoomHeight => GetComponentInChildren<SpriteRenderer>().sprite.rect.height * transform.localScale.y * 0.01f;

    public bool AllEdgesCreated => initializedEdgeCount == LevelDirections.Count;

    public RoomEdge GetEdge(LevelDirection direction) {
        return edges[(int)direction];
    }

    public void SetEdge(LevelDirection direction, RoomEdge edge) {
        edges[(int)direction] = edge;
        initializedEdgeCount += 1;
    }

    public LevelDirection RandomUninitializedDirection {
        get {
            // Picks the n-th empty slot uniformly. Example: with North and South set, skips is 0
            // or 1, which returns East or West.
            int skips = UnityEngine.Random.Range(0, LevelDirections.Count - initializedEdgeCount);
            for (int i = 0; i < LevelDirections.Count; i++) {
                if (edges[i] == null) {
                    if (skips == 0) {
                        return (LevelDirection)i;
                    }
                    skips -= 1;
                }
            }
            throw new InvalidOperationException("Room has no uninitialized directions left.");
        }
    }

    public void ShowRoomsVisuals(RoomPool roomPool) {
        GameObject prefab;
        // The overload follows the passage count; zero or more than four passages leave prefab
        // null.
        switch (passages.Count) {
            case 1: prefab = roomPool.getRandomRoom(passages[0].direction); break;
            case 2: prefab = roomPool.getRandomRoom(passages[0].direction, passages[1].direction); break;
            case 3: prefab = roomPool.getRandomRoom(passages[0].direction, passages[1].direction, passages[2].direction); break;
            case 4: prefab = roomPool.getRandomRoom(passages[0].direction, passages[1].direction, passages[2].direction, passages[3].direction); break;
            default: prefab = null; break;
        }

        Instantiate(prefab, transform);
    }

    public void SetVisited() {
        hasBeenVisited = true;

        SetLayerToObjectAndChildren(this.gameObject);
    }

    public void OnTriggerEnter2D (Collider2D other) {
        if (other.CompareTag("Player")) {
            PlayerEnteredRoom();

            // Only the first entry sets the visited flag and changes the layer; later entries just
            // notify the visuals.
            if (!hasBeenVisited)
                SetVisited();
        }
    }

    void OnTriggerExit2D (Collider2D collision) {
        if (collision.CompareTag("Player"))
            PlayerExitedRoom();
    }

    void SetLayerToObjectAndChildren (GameObject obj) {
        // Only the first SpriteShapeController found on this object or its children is moved to
        // the Rooms layer.
        obj.GetComponentInChildren<SpriteShapeController>().gameObject.layer = LayerMask.NameToLayer("Rooms");
    }

    void PlayerEnteredRoom() {
        GetComponentInChildren<RoomVisuals>().PlayerEnteredRoom();
    }

    void PlayerExitedRoom() {
        GetComponentInChildren<RoomVisuals>().PlayerExitedRoom();
    }

    public void KillAllEnemies() {
        GetComponentInChildren<RoomVisuals>().KillEveryone();
    }
}
