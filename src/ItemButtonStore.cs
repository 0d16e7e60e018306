/*
 * Fills a store item button: currency and local price labels, the icon index, and a switch between
 * video text and bottom text.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ItemButtonStore : BaseUIButtonScript
{
    public Text currencyLabel;
    public Text localPriceLabel;

    public ImageArray icon;
    public GameObject bottomText;
    public GameObject videoText;

    public void setButton(string currency, string localPrice, int iconIndex, bool hasVideo)
    {
        // Null or empty strings leave the label as it was.
        if (!string.IsNullOrEmpty(currency))
            currencyLabel.text = currency;
        if (!string.IsNullOrEmpty(localPrice))
            localPriceLabel.text = localPrice;

        icon.index = iconIndex;
        bottomText.SetActive(!hasVideo);
        videoText.SetActive(hasVideo);
    }
}
