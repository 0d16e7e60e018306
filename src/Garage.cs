/*
 * Drives the car-selection garage as a singleton. The arrow buttons step the selected car index
 * stored in DataManager, and mUpdate refreshes the car model, arrows, buy and play buttons, stat
 * fill bars and bonus badges from that index. A car is playable when it is the first, already
 * bought, or the platform isn't mobile; otherwise it can be bought with diamonds, which marks it
 * bought and refreshes the view. Buttons are wired once in CustomAwake, and OnEnable makes the
 * menu panel the base and shows the garage scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Garage : CustomUnitySingleton<Garage>
{
    public GameObject buyButton;
    public Text buyLabel;

    //carouselList
    public PlayerCar playerCar;

    //panels
    public GameObject garageObject;
    public GameObject leftButton;
    public GameObject menuPanel;
    public GameObject playButton;

    public GameObject rightButton;

    [Header("FillBars")]
    public Image speedFill;

    public Image nosFill;
    public Image handlingFill;

    public GameObject specialHudLife;

    public GameObject specialHudTime;

    public GameObject specialTextLife;

    public GameObject specialTextTime;

    [System.Serializable]
    public class CarBonus
    {
        public int extraLife;
        public int extraTime;
    }

    /// <summary>
    /// Per-car bonuses indexed by carIndex; mUpdate shows a badge for each field above zero.
    /// </summary>
    internal CarBonus[] carBonuses =
        new CarBonus[]
        {
            new CarBonus(){extraLife = 0, extraTime = 0 },
            new CarBonus(){extraLife = 0, extraTime = 0 },
            new CarBonus(){extraLife = 0, extraTime = 0 },
            new CarBonus(){extraLife = 0, extraTime = 5 },
            new CarBonus(){extraLife = 0, extraTime = 10 },
            new CarBonus(){extraLife = 0, extraTime = 15 },
            new CarBonus(){extraLife = 0, extraTime = 20 },
            new CarBonus(){extraLife = 0, extraTime = 30 },
            new CarBonus(){extraLife = 0, extraTime = 40 },
            new CarBonus(){extraLife = 0, extraTime = 60 },
            new CarBonus(){extraLife = 0, extraTime = 80 },
            new CarBonus(){extraLife = 0, extraTime = 115 },
            new CarBonus(){extraLife = 0, extraTime = 80 },
            new CarBonus(){extraLife = 0, extraTime = 115 },
        };

    public int maxCars
    {
        get
        {
            return playerCar.maxNormalIndex;
        }
    }

    /// <summary>
    /// isCarFree and isCarBuyable are exact complements, so mUpdate shows either the play button or
    /// the buy button, never both.
    /// </summary>
    private bool isCarFree
    {
        get
        {
            return carIndex == 0 || DataManager.Instance.persistentObject.boughtCars[carIndex] || !GameManager.isMobilePlatform;
        }
    }

    private bool isCarBuyable
    {
        get
        {
            return carIndex != 0 && !DataManager.Instance.persistentObject.boughtCars[carIndex] && GameManager.isMobilePlatform;
        }
    }

    public int carIndex
    {
        get
        {
            return DataManager.Instance.currentCar;
        }

        // Setting the index also stores upgradeLevel as index over maxCars - 1: with 14 cars,
        // index 7 gives about 0.538.
        set
        {
            DataManager.Instance.currentCar = value;
            DataManager.Instance.upgradeLevel = DataManager.Instance.currentCar / (float)(maxCars - 1);
        }
    }

    private int carPrice
    {
        get
        {
            return LocalDataManager.Instance.localData.localItemsSettings.carSkinsPrices[carIndex].priceDiamonds;
        }
    }

    protected override void CustomAwake()
    {
        playButton.GetComponent<Button>().onClick.AddListener(clickNext);
        buyButton.GetComponent<Button>().onClick.AddListener(clickBuy);
        leftButton.GetComponent<Button>().onClick.AddListener(clickLeft);
        rightButton.GetComponent<Button>().onClick.AddListener(clickRight);
    }

    void OnEnable()
    {
        UserInterface.Instance.setPanelEnabled();

        UserInterface.Instance.setBasePanel(menuPanel);
        garageObject.SetActive(true);

        mUpdate();
    }

    void OnDisable()
    {
        if (garageObject != null)
            garageObject.SetActive(false);
    }

    void clickNext()
    {
        // Starting the game is ignored for a car that is neither free nor bought on a mobile
        // platform.
        if (isCarFree)
        {
            UserInterface.Instance.changeScreen(ScreenName.Game);
        }
    }

    void clickRight()
    {
        // The index stays within 0 to maxCars - 1; at either end the click does nothing.
        if (carIndex < maxCars - 1)
        {
            carIndex++;
            mUpdate();
        }
    }

    void clickLeft()
    {
        if (carIndex > 0)
        {
            carIndex--;
            mUpdate();
        }
    }

    void mUpdate()
    {
        playerCar.mUpdate();

        leftButton.SetActive(carIndex != 0);
        rightButton.SetActive(carIndex != maxCars - 1);
        buyButton.SetActive(isCarBuyable);
        buyLabel.text = "Buy for " + carPrice;
        playButton.SetActive(isCarFree);

        // The fill bars scale from a floor up to 1 over one second: the first car gives 0.1, 0.2
        // and 0.3, the last gives 1 for all three.
        float indexProg = carIndex / (float)(maxCars - 1);

        speedFill.transform.DOScaleX(indexProg * 0.9f + 0.1f, 1);
        nosFill.transform.DOScaleX(indexProg * 0.8f + 0.2f, 1);
        handlingFill.transform.DOScaleX(indexProg * 0.7f + 0.3f, 1);

        if (carBonuses[carIndex].extraLife > 0)
        {
            specialHudLife.SetActive(true);
            specialTextLife.GetComponent<Text>().text = "+" + carBonuses[carIndex].extraLife;
        }
        else
            specialHudLife.SetActive(false);

        if (carBonuses[carIndex].extraTime > 0)
        {
            specialTextTime.GetComponent<Text>().text = "+" + carBonuses[carIndex].extraTime;
            specialHudTime.SetActive(true);
        }
        else
            specialHudTime.SetActive(false);
    }

    void clickBuy()
    {
        // Without enough diamonds the player is sent to the store instead; on a purchase the
        // diamonds are deducted and the car is marked bought in the persistent object before the
        // view refreshes.
        if (DataManager.Instance.persistentObject.diamonds >= carPrice)
        {
            DataManager.Instance.persistentObject.diamonds -= carPrice;

            AnalyticsManager.Instance.SendEventHit("BuyNewSkin", new Dictionary<string, object>()
            {
                {"Index", "_" + carIndex.ToString() },
                {"Value", carPrice }
            });

            DataManager.Instance.persistentObject.boughtCars[carIndex] = true;
            mUpdate();
        }
        else
        {
            UserInterface.Instance.goToPanel(UserInterface.Instance.storePanel);
        }
    }
}
