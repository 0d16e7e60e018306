using UnityEngine;

/// <summary>
/// Throttle and reverse from the vertical axis, and the steering control on screen.
/// </summary>
public class GameController : CustomUnitySingleton<GameController>
{
    /// <summary>
    /// The controls by steerType and the screen sides by steerPosition.
    /// </summary>
    public GameObject[] controls;
    public Transform[] sides;

    internal float throttle;
    internal float reverse;

    void OnEnable()
    {
        mUpdate();
    }

    void Update()
    {
        float vertical = Input.GetAxis("Vertical");
        throttle = Mathf.Clamp01(vertical);
        reverse = Mathf.Clamp01(-vertical);
    }

    public void mUpdate()
    {
        for (int i = 0; i < controls.Length; i++)
        {
            controls[i].SetActive(i == DataManager.Instance.persistentObject.steerType);
            controls[i].transform.SetParent(sides[DataManager.Instance.persistentObject.steerPosition]);
        }
    }
}
