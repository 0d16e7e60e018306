/*
 * Shows only the skin at DataManager's currentCar and keeps it as currentSkin; a collision on this
 * object is passed straight to GameHud.
 */
using UnityEngine;

/// <summary>
/// Shows the chosen car among its skins.
/// </summary>
public class PlayerCar : MonoBehaviour
{
    public GameObject[] skins;

    internal GameObject currentSkin;

    internal int maxNormalIndex => skins.Length;

    public void mUpdate()
    {
        for (int i = 0; i < skins.Length; i++)
        {
            skins[i].SetActive(i == DataManager.Instance.currentCar);
        }
        currentSkin = skins[DataManager.Instance.currentCar];
    }

    void OnCollisionEnter(Collision collision)
    {
        GameHud.Instance.onPlayerCollision();
    }
}
