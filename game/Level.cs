/*
 * Builds a square grid of rooms at random. Generate draws the grid size and an extra-room count
 * from the settings, places the first room and the player at random coordinates, and grows a
 * depth-first path off the activeRooms stack. It then branches extra rooms from random existing
 * rooms and adds one last adjacent room that gets the portal. After that it rebuilds every room's
 * visuals, marks the first room visited, and makes a random enemy outside the first room the key
 * holder. The rooms grid and the roomies list both hold every created room, so CreateRoom must be
 * the only way rooms are made.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level : MonoBehaviour
{
    [Header("References")]
    public Room roomPrefab;
    [SerializeField] LevelPassage passagePrefab;
    [SerializeField] LevelWall wallPrefab;
    [SerializeField] GameObject orbPrefab;
    [SerializeField] GameObject portalPrefab;
    /// <summary>
    /// Every created room in creation order; random branch picks and visual rebuilds go through
    /// this list.
    /// </summary>
    public List<Room> roomies = new List<Room>();
    Room[,] rooms;
    LevelGenerationSettings settings;
    int baseLevelSize;
    int adjacentLevelSize;
    /// <summary>
    /// Stack for the growth phase: the last entry is extended until all its edges exist, then
    /// popped.
    /// </summary>
    List<Room> activeRooms;
    Room firstRoom;
    /// <summary>
    /// Each axis is uniform over 0 to baseLevelSize - 1, so the result always passes
    /// ContainsCoordinates.
    /// </summary>
    public RoomCoordinates RandomCoordinates
    {
        get
        {
            return new RoomCoordinates(
                Random.Range(0, baseLevelSize), Random.Range(0, baseLevelSize)
            );
        }
    }
    public bool ContainsCoordinates(RoomCoordinates coordinate)
    {
        return coordinate.x >= 0 && coordinate.x < baseLevelSize &&
            coordinate.y >= 0 && coordinate.y < baseLevelSize;
    }
    public void Generate(LevelGenerationSettings settings, GameObject playerPrefab)
    {
        this.settings = settings;

        // Random.Range with ints excludes the upper bound, so the +1 makes the settings maximum
        // reachable: a range of (3, 5) yields 3, 4 or 5.
        baseLevelSize = Random.Range(
            (int)settings.baseSizeLevel.x, (int)settings.baseSizeLevel.y + 1
        );

        adjacentLevelSize = Random.Range(
            (int)settings.adjacentRoomsSize.x, (int)settings.adjacentRoomsSize.y + 1
        );

        rooms = new Room[baseLevelSize, baseLevelSize];

        activeRooms = new List<Room>();
        DoFirstGenerationStep(playerPrefab);

        // One step per grid unit, and each step adds at most one room, so this phase makes at most
        // baseLevelSize + 1 rooms.
        for (int i = 0; i < baseLevelSize; i++)
        {
            DoNextGenerationStep();
        }

        for (int i = 0; i < adjacentLevelSize; i++)
        {
            GenerateAdjacentRoom();
        }

        GenerateFinalRoom();

        ShowPassages();
        GrantKeyHolderStatus();

        // The starting room is cleared of enemies; the key holder pick skips them.
        firstRoom.KillAllEnemies();
    }
    Room CreateRoom(RoomCoordinates coordinates)
    {
        Room newRoom = Instantiate(roomPrefab);
        rooms[coordinates.x, coordinates.y] = newRoom;
        roomies.Add(newRoom);
        newRoom.coordinates = coordinates;
        newRoom.name = "Room " + coordinates.x + ", " + coordinates.y;
        newRoom.transform.parent = transform;

        // Centres the grid on the level's origin: with width 10 and size 3, x = 0, 1 and 2 give
        // -10, 0 and 10.
        float xCord = coordinates.x * roomPrefab.RoomWidth - (roomPrefab.RoomWidth * baseLevelSize * 0.5f) + roomPrefab.RoomWidth * 0.5f;
        float yCord = coordinates.y * roomPrefab.RoomHeight - (roomPrefab.RoomHeight * baseLevelSize * 0.5f) + roomPrefab.RoomHeight * 0.5f;
        newRoom.transform.localPosition = new Vector3(xCord, yCord, 0);

        return newRoom;
    }

    /// <summary>
    /// Returns null for an empty cell; there is no bounds check, so callers test
    /// ContainsCoordinates first.
    /// </summary>
    public Room GetRoom(RoomCoordinates coordinates)
    {
        return rooms[coordinates.x, coordinates.y];
    }
    void DoFirstGenerationStep(GameObject playerPrefab)
    {
        firstRoom = CreateRoom(RandomCoordinates);
        Instantiate(playerPrefab, firstRoom.transform.localPosition, Quaternion.identity);
        activeRooms.Add(firstRoom);
    }
    /// <summary>
    /// Works only on the top of the stack. An off-grid direction gets a one-sided wall, an empty
    /// cell gets a new room joined by a passage and pushed, and an occupied cell gets a wall on
    /// both sides.
    /// </summary>
    void DoNextGenerationStep()
    {
        int currentIndex = activeRooms.Count - 1;
        Room currentRoom = activeRooms[currentIndex];
        if (currentRoom.AllEdgesCreated)
        {
            activeRooms.RemoveAt(currentIndex);
            return;
        }
        LevelDirection direction = currentRoom.RandomUninitializedDirection;
        RoomCoordinates coordinates = currentRoom.coordinates + LevelDirections.ToRoomCoordinates(direction);
        if (ContainsCoordinates(coordinates))
        {
            Room neighbor = GetRoom(coordinates);
            if (neighbor == null)
            {
                neighbor = CreateRoom(coordinates);
                CreatePassage(currentRoom, neighbor, direction);
                activeRooms.Add(neighbor);
            }
            else
            {
                CreateWall(currentRoom, neighbor, direction);
            }
        }
        else
        {
            CreateWall(currentRoom, null, direction);
        }
    }

    /// <summary>
    /// Builds one passage per side, the second facing the opposite direction, and records each in
    /// its own room's passages list.
    /// </summary>
    void CreatePassage(Room room, Room otherRoom,
        LevelDirection direction)
    {
        LevelPassage passage = Instantiate(passagePrefab);
        passage.Initialize(room, otherRoom, direction);
        room.passages.Add(passage);
        passage = Instantiate(passagePrefab);
        passage.Initialize(otherRoom, room, direction.GetOpposite());
        otherRoom.passages.Add(passage);
    }
    /// <summary>
    /// A single wall for the grid edge, where otherRoom is null, or a mirrored pair between two
    /// existing rooms.
    /// </summary>
    void CreateWall(Room room, Room otherRoom,
        LevelDirection direction)
    {
        LevelWall wall = Instantiate(wallPrefab);
        wall.Initialize(room, otherRoom, direction);
        if (otherRoom != null)
        {
            wall = Instantiate(wallPrefab);
            wall.Initialize(otherRoom, room, direction.GetOpposite());
        }
    }

    /// <summary>
    /// Also called after every adjacent room is added, so old visuals are removed first.
    /// DestroyImmediate removes them at once, where Destroy would wait until the end of the frame
    /// and leave duplicates in the meantime.
    /// </summary>
    void ShowPassages()
    {
        for (int i = 0; i < roomies.Count; i++)
        {
            if (roomies[i].GetComponentInChildren<RoomVisuals>() != null)
            {
                DestroyImmediate(roomies[i].GetComponentInChildren<RoomVisuals>().gameObject);
            }
            roomies[i].ShowRoomsVisuals(settings.roomPool);
        }

        firstRoom.SetVisited();
    }

    /// <summary>
    /// Retries random rooms until one still has an open edge. An off-grid pick recurses without
    /// building a wall, so that direction stays open and may be picked again.
    /// </summary>
    void GenerateAdjacentRoom(bool isFinal = false)
    {
        int randomIndex = Random.Range(0, roomies.Count);

        Room currentRoom = roomies[randomIndex];

        while (currentRoom.AllEdgesCreated == true)
        {
            randomIndex = Random.Range(0, roomies.Count);
            currentRoom = roomies[randomIndex];
        }

        LevelDirection direction = currentRoom.RandomUninitializedDirection;
        RoomCoordinates coordinates = currentRoom.coordinates + LevelDirections.ToRoomCoordinates(direction);

        if (ContainsCoordinates(coordinates))
        {
            Room neighbor = GetRoom(coordinates);
            if (neighbor == null)
            {
                neighbor = CreateRoom(coordinates);
                CreatePassage(currentRoom, neighbor, direction);
                activeRooms.Add(neighbor);
            }
            else
            {
                CreateWall(currentRoom, neighbor, direction);
            }

            // Visuals are rebuilt here so the changed room reflects its new edge.
            ShowPassages();

            if (isFinal)
            {
                // The portal is parented to neighbor whether it was just created or already
                // existed.
                Instantiate(portalPrefab, neighbor.transform);
            }
        }
        else
        {
            GenerateAdjacentRoom(isFinal);
        }
    }

    void GenerateFinalRoom()
    {
        GenerateAdjacentRoom(true);
    }

    /// <summary>
    /// Gathers every Enemy in the scene and rerolls until the pick's parent room is not the first
    /// room, then attaches KeyHolder with the orb prefab.
    /// </summary>
    void GrantKeyHolderStatus()
    {
        Enemy[] enemies = FindObjectsOfType<Enemy>();

        Enemy keyHolder;
        do
        {
            keyHolder = enemies[Random.Range(0, enemies.Length)];
        } while (keyHolder.GetComponentInParent<Room>() == firstRoom);
        keyHolder.gameObject.AddComponent<KeyHolder>().orbPrefab = orbPrefab;
    }
}
