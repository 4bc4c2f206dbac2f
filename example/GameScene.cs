/*
 * Assembles a fresh scene in the stub host. It first clears whatever the host still holds, then
 * builds the camera rig and the Minimap Camera, A* and Event Test objects, and last the Level
 * Generator with the prefabs it points to. The generator stays inactive while its component's
 * private fields are filled, so it is woken only once every reference is in place. Field, Get and
 * Set reach fields by name on each object's runtime type.
 */
using System.Reflection;
using Cinemachine;
using Meltetia.Polish;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.U2D;

/// <summary>
/// Builds the game scene as the engine's loader would: blank placeholder prefabs and scene objects,
/// serialized fields set by reflection, the Level Generator activated last.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// The seed is applied after EndScene and before any object exists, so all of the new scene's
    /// Random draws follow from it. With null, Random is not reseeded.
    /// </summary>
    public static void Build(int? seed = null)
    {
        Host.EndScene();
        if (seed.HasValue)
            Random.InitState(seed.Value);

        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        Child(camera, "Virtual Camera", 0, 0).AddComponent<CinemachineVirtualCamera>();
        GameObject shake = Child(camera, "Shake", 0, 0);
        TraumaFactor trauma = shake.AddComponent<TraumaFactor>();
        PerlinMovement perlin = shake.AddComponent<PerlinMovement>();
        ((UnityEvent<float>)Get(trauma, "driveValueEvent")).AddListener(value => perlin.Multiplier = value);
        var profile = ScriptableObject.CreateInstance<PostProcessProfile>();
        profile.settings.Add(ScriptableObject.CreateInstance<ChromaticAberration>());
        Child(camera, "Post Process", 0, 0).AddComponent<PostProcessVolume>().profile = profile;

        new GameObject("Minimap Camera").AddComponent<MinimapCamera>();
        new GameObject("A*").AddComponent<AstarPath>();
        var eventTest = new GameObject("Event Test");
        eventTest.AddComponent<EventTest>();
        eventTest.AddComponent<Helloer>();

        var generator = new GameObject("Level Generator");
        // Made inactive before the component goes on, because AddComponent wakes only active scene
        // objects. Any Awake on LevelGenerator therefore waits for SetActive(true), after its
        // fields are set.
        generator.SetActive(false);
        LevelGenerator levelGenerator = generator.AddComponent<LevelGenerator>();
        // One pool is shared by five identical settings objects, so whichever one is picked gives
        // the same sizes and layouts.
        RoomPool pool = Pool();
        var settings = new LevelGenerationSettings[5];
        for (int i = 0; i < settings.Length; i++)
        {
            settings[i] = ScriptableObject.CreateInstance<LevelGenerationSettings>();
            settings[i].baseSizeLevel = new Vector2(3, 4);
            settings[i].adjacentRoomsSize = new Vector2(1, 2);
            settings[i].roomPool = pool;
        }
        Set(levelGenerator, "generationSettings", settings);
        Set(levelGenerator, "levelPrefab", LevelPrefab());
        Set(levelGenerator, "playerPrefab", PlayerPrefab());
        // Activation wakes the generator and its active children now. Start and Update wait for
        // the first Host.Frame.
        generator.SetActive(true);
    }

    /// <summary>
    /// One layout prefab in each of the pool's arrays, named after the array.
    /// </summary>
    public static RoomPool Pool()
    {
        var pool = new RoomPool();
        // Every private instance field is taken to hold a GameObject array, and a field of another
        // type makes SetValue throw. GetFields has no guaranteed order, so which field gets which
        // index, and so which enemy AIs, can vary.
        FieldInfo[] arrays = typeof(RoomPool).GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
        for (int i = 0; i < arrays.Length; i++)
            arrays[i].SetValue(pool, new[] { Layout(arrays[i].Name, i) });
        return pool;
    }

    static GameObject Layout(string name, int index)
    {
        GameObject layout = Host.Prefab(name);
        RoomVisuals visuals = layout.AddComponent<RoomVisuals>();
        // The two enemies sit at opposite corners and take kinds index and index + 1. Index 0
        // gives RangedAI and MeleeAI; index 2 gives ShieldAI and RangedAI.
        visuals.enemies = new[] { Enemy(layout, -1.5f, 1.5f, index), Enemy(layout, 1.5f, -1.5f, index + 1) };
        GameObject shape = Child(layout, "Shape", 0, 0);
        shape.AddComponent<SpriteShapeController>();
        shape.AddComponent<SpriteShapeRotationTest>();
        Child(layout, "Navigation", 0, 0).AddComponent<PathfindingGrid>();
        GameObject obstacle = Child(layout, "Obstacle", 1.5f, 1.5f);
        obstacle.layer = LayerMask.NameToLayer("Obstacle");
        obstacle.AddComponent<BoxCollider2D>();
        return layout;
    }

    /// <summary>
    /// The AI is chosen by kind % 3: 0 gives RangedAI, 1 gives MeleeAI, and anything else gives
    /// ShieldAI. A negative remainder, as in -1 % 3 = -1, also falls to ShieldAI.
    /// </summary>
    static Enemy Enemy(GameObject layout, float x, float y, int kind)
    {
        GameObject enemy = Child(layout, "Enemy", x, y);
        enemy.layer = LayerMask.NameToLayer("Enemies");
        enemy.AddComponent<HP>();
        enemy.AddComponent<Damageable>();
        enemy.AddComponent<BoxCollider2D>();
        if (kind % 3 == 0)
            enemy.AddComponent<RangedAI>();
        else if (kind % 3 == 1)
            enemy.AddComponent<MeleeAI>();
        else
            enemy.AddComponent<ShieldAI>();
        Child(enemy, "Body", 0, 0).AddComponent<SpriteRenderer>().sortingOrder = 1;
        Child(enemy, "Shadow", 0, 0).AddComponent<SpriteRenderer>();
        enemy.AddComponent<YPosAsLayerOrderWithOffset>();
        return enemy.AddComponent<Enemy>();
    }

    static Level LevelPrefab()
    {
        Level level = Host.Prefab("Level").AddComponent<Level>();

        GameObject room = Host.Prefab("Room");
        level.roomPrefab = room.AddComponent<Room>();
        room.AddComponent<BoxCollider2D>().isTrigger = true;
        room.GetComponent<BoxCollider2D>().size = new Vector2(6, 6);
        Child(room, "Floor", 0, 0).AddComponent<SpriteRenderer>().sprite = new Sprite { rect = new Rect(0, 0, 600, 600), name = "Floor" };

        Set(level, "passagePrefab", Host.Prefab("Passage").AddComponent<LevelPassage>());
        Set(level, "wallPrefab", Host.Prefab("Wall").AddComponent<LevelWall>());

        GameObject orb = Host.Prefab("Orb");
        orb.AddComponent<OrbPickup>();
        orb.AddComponent<BoxCollider2D>().isTrigger = true;
        Set(level, "orbPrefab", orb);

        GameObject portal = Host.Prefab("Portal");
        // Portal's private sprite field holds the open sprite, while the child renderer starts
        // with the closed one.
        Set(portal.AddComponent<Portal>(), "sprite", new Sprite { name = "Portal Open" });
        portal.AddComponent<BoxCollider2D>().isTrigger = true;
        Child(portal, "Sprite", 0, 0).AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Portal Closed" };
        Set(level, "portalPrefab", portal);
        return level;
    }

    static GameObject PlayerPrefab()
    {
        GameObject player = Host.Prefab("Player");
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        // RequireComponent does nothing in the stub, so PlayerMovement may be added after this.
        // The prefab's scripts are not woken until an Instantiate copy exists, by which time every
        // component is present.
        player.AddComponent<PlayerCardinalFacer>();
        player.AddComponent<PlayerMovement>();

        PlayerMeleeAttack attack = player.AddComponent<PlayerMeleeAttack>();
        attack.attackDamage = 1;
        GameObject hitbox = Child(player, "Hitbox", 0.75f, 0);
        hitbox.AddComponent<BoxCollider2D>().isTrigger = true;
        // Inactive, so the host leaves its collider out of trigger checks until something
        // activates it.
        hitbox.SetActive(false);
        Set(attack, "hitbox", hitbox.GetComponent<BoxCollider2D>());
        // GetMask gives an int, and the cast boxes a LayerMask instead, because reflection applies
        // no user-defined conversion when setting a LayerMask field.
        Set(attack, "mask", (LayerMask)LayerMask.GetMask("Enemies"));

        Recall recall = player.AddComponent<Recall>();
        Set(recall, "maxRecallTime", 3f);
        Set(recall, "positionSaveInterval", 0.2f);
        recall.positionChangeThreshold = 0.05f;

        player.AddComponent<HP>();
        player.AddComponent<Damageable>();
        player.AddComponent<RegisterAtMainCameraFollow>();
        Child(player, "Sprite", 0, 0).AddComponent<SpriteRenderer>();
        player.AddComponent<YPosAsLayerOrder>();
        return player;
    }

    static GameObject Child(GameObject parent, string name, float x, float y)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = new Vector3(x, y, 0);
        return child;
    }

    /// <summary>
    /// Finds public and non-public fields declared on or inherited by the runtime type, but not
    /// private fields of base classes. An unknown name gives null, and Get or Set then throws
    /// NullReferenceException.
    /// </summary>
    static FieldInfo Field(object target, string name)
    {
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }

    static object Get(object target, string name) => Field(target, name).GetValue(target);

    static void Set(object target, string name, object value) => Field(target, name).SetValue(target, value);
}
