using UnityEngine;

/// <summary>
/// One level: its times, where the car starts and the parking spot that wins it.
/// </summary>
public class LevelClass : MonoBehaviour
{
    public enum TimeType
    {
        CloseWin,
        Win,
        Lose
    }

    /// <summary>
    /// Seconds by TimeType, as the scene sets them.
    /// </summary>
    public float[] levelTimes;

    public GameObject mapObject;
    public Vector3 startPosition;
    public Vector3 parkingPosition;
    public float parkingRadius = 1;
    public float nearDistance = 10;
    public float waitTime = 3;

    internal float[] timeLevel;
    internal bool isParking;
    float waitCounter;

    /// <summary>
    /// The chosen car's extraTime is added to a fresh copy of the times, so it doesn't pile up over runs.
    /// </summary>
    public void initialize()
    {
        PlayerCar playerCar = GameHud.Instance.playerCar;
        playerCar.mUpdate();
        playerCar.currentSkin.transform.position = startPosition;

        timeLevel = (float[])levelTimes.Clone();
        timeLevel[(int)TimeType.Lose] += Garage.Instance.carBonuses[DataManager.Instance.currentCar].extraTime;
        isParking = false;
        waitCounter = waitTime;
    }

    /// <summary>
    /// Inside the spot the wait counts down and wins at 0; leaving the spot restarts it. The distance
    /// past the spot goes to the hud as 0 to 1, where 1 is nearDistance or farther.
    /// </summary>
    public void mUpdate()
    {
        float distance = Vector3.Distance(GameHud.Instance.playerCar.currentSkin.transform.position, parkingPosition);
        isParking = distance <= parkingRadius;
        waitCounter = isParking ? waitCounter - Time.deltaTime : waitTime;

        GameHud.Instance.closeToPark(Mathf.Clamp01((distance - parkingRadius) / nearDistance), isParking, waitCounter);
        if (waitCounter <= 0)
        {
            GameHud.Instance.winGame();
        }
    }
}
