using System;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The saved progress and settings, and the pack, level and car chosen now. 3 packs of 8 levels.
/// </summary>
public class DataManager : CustomUnitySingleton<DataManager>
{
    private const int LEVELS_PER_PACK = 8;
    private const int LEVELS = 3 * LEVELS_PER_PACK;
    private const int HEARTS = 3;

    public class PersistentObject
    {
        public int diamonds;
        public bool[] boughtCars = new bool[14];
        public int[] starsLevels = new int[LEVELS];
        public bool[] unlockedLevels = new bool[LEVELS];
        public int steerType;
        public int steerPosition;
        public float steerSensitivity = 1;
        public string currentLanguage = "en";
    }

    internal PersistentObject persistentObject;

    internal int currentPack;
    internal int currentLevel;
    internal int currentCar;
    internal float upgradeLevel;

    internal int currentLevelNormal => getLevelNormal(currentLevel);

    internal int maxHealth => HEARTS + Garage.Instance.carBonuses[currentCar].extraLife;

    protected override void CustomAwake()
    {
        persistentObject = JsonConvert.DeserializeObject<PersistentObject>(PlayerPrefs.GetString("data", "{}"));
    }

    public int getLevelNormal(int index)
    {
        return currentPack * LEVELS_PER_PACK + index;
    }

    /// <summary>
    /// The first level, a level whose previous level has stars, or one unlocked by a video. An index
    /// past the pack's end is the next pack's level; there is none past the last pack.
    /// </summary>
    public bool isLevelActive(int pack, int index)
    {
        int level = pack * LEVELS_PER_PACK + index;
        return level < LEVELS && (level == 0 || persistentObject.starsLevels[level - 1] > 0 || persistentObject.unlockedLevels[level]);
    }

    public bool isPackActive(int pack)
    {
        return isLevelActive(pack, 0);
    }

    public void unlockLevel(int pack, int index)
    {
        persistentObject.unlockedLevels[pack * LEVELS_PER_PACK + index] = true;
        save();
    }

    /// <summary>
    /// Keeps the best stars of the current level.
    /// </summary>
    public void levelComplete(int stars)
    {
        persistentObject.starsLevels[currentLevelNormal] = Math.Max(persistentObject.starsLevels[currentLevelNormal], stars);
        save();
    }

    /// <summary>
    /// After a pack's last level comes the next pack's first; the last level stays.
    /// </summary>
    public void setNextLevel()
    {
        if (currentLevelNormal + 1 < LEVELS)
        {
            currentLevel++;
            if (currentLevel == LEVELS_PER_PACK)
            {
                currentLevel = 0;
                currentPack++;
            }
        }
    }

    public void resetProgress()
    {
        persistentObject.starsLevels = new int[LEVELS];
        persistentObject.unlockedLevels = new bool[LEVELS];
        save();
    }

    void save()
    {
        PlayerPrefs.SetString("data", JsonConvert.SerializeObject(persistentObject));
    }

    void OnApplicationQuit()
    {
        save();
    }

    void OnApplicationPause(bool paused)
    {
        save();
    }
}
