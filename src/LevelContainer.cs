using UnityEngine;

/// <summary>
/// The levels by global index and the maps they stand on.
/// </summary>
public class LevelContainer : CustomUnitySingleton<LevelContainer>
{
    public LevelClass[] levels;
    public GameObject[] maps;

    internal LevelClass currentLevel => levels[DataManager.Instance.currentLevelNormal];

    public void setActiveMap(GameObject map)
    {
        foreach (GameObject item in maps)
        {
            item.SetActive(item == map);
        }
    }

    public void setActiveLevel(int index)
    {
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].gameObject.SetActive(i == index);
        }
    }
}
