/*
 * Reads the localData text asset once on wake into nested classes and serves strings for the saved
 * language. localizedText looks up the language, then the key, so both must exist in the JSON or
 * the dictionary lookup throws.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The texts by language and the prices, from Resources/localData.json.
/// </summary>
public class LocalDataManager : CustomUnitySingletonPersistent<LocalDataManager>
{
    public class LocalData
    {
        public Dictionary<string, Dictionary<string, string>> localizationStrings;
        public LocalItemsSettings localItemsSettings;
    }

    public class LocalItemsSettings
    {
        public CarSkinPrice[] carSkinsPrices;
    }

    public class CarSkinPrice
    {
        public int priceDiamonds;
    }

    internal bool isDataLoaded;
    internal LocalData localData;

    protected override void CustomAwake()
    {
        // Resources.Load gives null for a missing asset, and reading .text would then throw.
        localData = JsonConvert.DeserializeObject<LocalData>(Resources.Load<TextAsset>("localData").text);
        isDataLoaded = true;
    }

    public string localizedText(string key)
    {
        return localData.localizationStrings[DataManager.Instance.persistentObject.currentLanguage][key];
    }
}
