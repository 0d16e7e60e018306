/*
 * Holds the parking bar's widgets and clears its timer text on every enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParkingBar : MonoBehaviour{

    public GameObject countDownObject;
    public Slider progressBar;
    public Text timerLabel;
    
    void OnEnable()
    {
        timerLabel.text = string.Empty;
    }
}
