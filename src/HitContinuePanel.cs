/*
 * Shows the fail panel's ad button each frame only while a "video" ad is available.
 */
using UnityEngine;

public class HitContinuePanel : MonoBehaviour {
    public GameObject adsButton;
    readonly string[] titleStrings = { "CRASHED", "Time over", "Busted", "Cargo Dropped" };

    void OnEnable()
    {
    }

    void Update()
    {
        adsButton.SetActive(PersistentLocalSingleton<GlobalAdManager>.Instance.hasVideo("video"));
    }
}
