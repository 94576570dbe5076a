/*
 * Spawns one LevelButton per level into container unless customLevelsGrid is set, with IDs from 0
 * and object names from "level1". It reads the count and the star setting from LevelsManager
 * statics, so those must be set before this Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelsUI : MonoBehaviour
{
    public bool customLevelsGrid;
    public LevelButton buttonPrefab;
    public GameObject container;

    void Awake()
    {

    }

    void Start()
    {        
        if (!customLevelsGrid) SetupGrid();
    }

    void SetupGrid()
    {
        buttonPrefab.useStars = LevelsManager.UseStars;
        for (int i = 0; i < LevelsManager.LevelsCount; i++)
        {
            LevelButton button = Instantiate(buttonPrefab);
            button.transform.SetParent(container.transform, false);
            button.transform.localScale = new Vector3(1, 1, 1);
            button.name = "level" + (i+1);
            button.levelID = i;
        }
    }
}
