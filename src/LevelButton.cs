/*
 * Shows one level tile with its number, lock state and stars, plus a video-unlock button whose
 * visibility Update recomputes each frame from ad availability and neighbouring levels.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LevelButton : MonoBehaviour
{
    public Text title;
    public GameObject[] locked;
    public GameObject[] free;
    public UIDynamicTable stars;
    public GameObject unlockButton;
    internal int localIndex;
    public void setButton(int index, bool isFree, int starsNumber, Action<int> clickAction)
    {
        updateButton(index, isFree, starsNumber);

        // Old listeners are cleared so a reused tile calls only the latest action, with its own
        // index.
        GetComponent<Button>().onClick.RemoveAllListeners();
        GetComponent<Button>().onClick.AddListener(() => { clickAction(index); });
    }

    public void updateButton(int index, bool isFree, int starsNumber)
    {
        localIndex = index;

        // The zero-based index is shown as two digits counting from one: index 4 gives "05".
        title.text = (index + 1).ToString("00");
        Utils.SetActive(locked, !isFree);
        if (!isFree)
            title.gameObject.SetActive(false);
        Utils.SetActive(free, isFree);
        if (isFree)
            title.gameObject.SetActive(true);

        // The first starsNumber toggles are switched on: 2 stars on three elements gives on, on,
        // off.
        for (int i = 0; i < stars.elementsList.Count; i++)
        {
            stars.elementsList[i].GetComponent<CustomToggleElements>().value = i < starsNumber;
        }
    }

    /// <summary>
    /// The unlock button shows when a video is ready, the level before is open and the level after
    /// isn't. The first level of a later pack only needs a video. With no video it hides.
    /// </summary>
    void Update()
    {
        if (PersistentLocalSingleton<GlobalAdManager>.Instance.hasVideo("video"))
        {
            if (localIndex > 0)
            {
                unlockButton.SetActive(PersistentLocalSingleton<GlobalAdManager>.Instance.hasVideo("video") && DataManager.Instance.isLevelActive(DataManager.Instance.currentPack, localIndex - 1)
                    && !DataManager.Instance.isLevelActive(DataManager.Instance.currentPack, localIndex + 1));
            }
            else if (localIndex == 0 && DataManager.Instance.currentPack > 0)
            {
                unlockButton.SetActive(PersistentLocalSingleton<GlobalAdManager>.Instance.hasVideo("video"));
            }
        }
        else
            unlockButton.SetActive(false);
    }
}
