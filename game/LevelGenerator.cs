/*
 * On Awake, instantiates the level prefab and generates it with the settings for the current
 * level, then centres the minimap camera. GenerateLevel and ClearLevel are also inspector buttons,
 * and regenerating destroys the previous instance first.
 */
using UnityEngine;
using NaughtyAttributes;

public class LevelGenerator : MonoBehaviour
{
    [Header("Generation Settings")]
    [SerializeField] LevelGenerationSettings[] generationSettings;

    [Header("References")]
    [SerializeField] Level levelPrefab;
    [SerializeField] GameObject playerPrefab;
    Level levelInstance;
    void Awake()
    {
        GenerateLevel();

        FindObjectOfType<MinimapCamera>().Centralize();
    }

    [Button]
    void GenerateLevel()
    {
        if (levelInstance)
        {
            ClearLevel();
        }
        levelInstance = Instantiate(levelPrefab);
        // RelevantInfo.level counts from 1: level 1 uses entry 0, so the array needs one entry per
        // level.
        levelInstance.Generate(generationSettings[RelevantInfo.level - 1], playerPrefab);
    }

    [Button]
    void ClearLevel()
    {
        if (!levelInstance)
        {
            return;
        }
        DestroyImmediate(levelInstance.gameObject);
    }
}
