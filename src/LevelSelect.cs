/*
 * Runs a two-step level picker. OnEnable shows three pack buttons; a click on an open pack tweens
 * the pack list out and fills eight level buttons. A level click either opens the garage for an
 * open level or unlocks a locked one through a rewarded video. The chosen pack is kept in
 * DataManager through the currentPack property.
 */
using UnityEngine;

public class LevelSelect : MonoBehaviour
{
    public GameObject packsObject;
    public GameObject levelsObject;

    public UIDynamicTable packsTable;
    public UIDynamicTable levelsTable;

    int currentPack
    {
        get { return DataManager.Instance.currentPack; }
        set { DataManager.Instance.currentPack = value; }
    }

    void Start()
    {
    }

    void OnEnable()
    {
        Utils.playTween(packsObject, true);
        levelsObject.SetActive(false);

        // The table is refreshed after number is set, and each element it then lists is set up as
        // a pack button.
        packsTable.number = 3;
        packsTable.refresh();

        for (int i = 0; i < packsTable.elementsList.Count; i++)
        {
            packsTable.elementsList[i].GetComponent<PackButton>().setButton(i, DataManager.Instance.isPackActive(i), clickPack);
        }
    }

    public void clickPack(int index)
    {
        // Locked packs ignore clicks; the level table is filled only after the pack list's hide
        // tween completes.
        if (DataManager.Instance.isPackActive(index))
        {
            currentPack = index;
            Utils.playTween(packsObject, false, 0.5f, (a) =>
            {
                packsObject.SetActive(false);
                Utils.playTween(levelsObject, true);

                levelsTable.number = 8;
                levelsTable.refresh();

                for (int i = 0; i < levelsTable.elementsList.Count; i++)
                {
                    levelsTable.elementsList[i].GetComponent<LevelButton>().setButton(i, DataManager.Instance.isLevelActive(index, i), DataManager.Instance.persistentObject.starsLevels[DataManager.Instance.getLevelNormal(i)], clickLevel);
                }
            });
        }
    }

    public void clickLevel(int index)
    {
        if (DataManager.Instance.isLevelActive(currentPack, index))
        {
            DataManager.Instance.currentLevel = index;
            UserInterface.Instance.changeScreen(ScreenName.Garage);
        }

        else if (PersistentLocalSingleton<GlobalAdManager>.Instance.hasVideo("video") && levelsTable.elementsList[index].GetComponent<LevelButton>().unlockButton.activeSelf)
        {
            // A locked level is unlocked only when its tile's unlock button is showing; the view
            // returns to the pack list before the video, and after it the level is unlocked and
            // that tile redrawn.
            backToPanels();
            PersistentLocalSingleton<GlobalAdManager>.Instance.showVideoAds(() =>
            {
                DataManager.Instance.unlockLevel(currentPack, index);
                levelsTable.elementsList[index].GetComponent<LevelButton>().updateButton(index, DataManager.Instance.isLevelActive(currentPack, index),
                    DataManager.Instance.persistentObject.starsLevels[DataManager.Instance.getLevelNormal(index)]);
            });
        }
    }

    public void backToPanels()
    {
        Utils.playTween(levelsObject, false, 0.5f, (a) =>
        {
            levelsObject.SetActive(false);
            Utils.playTween(packsObject, true);
        });
    }
}
