using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An on or off look, such as a filled or an empty star.
/// </summary>
public class CustomToggleElements : MonoBehaviour
{
    public GameObject onObject;
    public GameObject offObject;

    internal bool value
    {
        set
        {
            onObject.SetActive(value);
            offObject.SetActive(!value);
        }
    }
}

/// <summary>
/// Picks the Image's sprite from its sprites.
/// </summary>
public class ImageArray : MonoBehaviour
{
    public Sprite[] sprites;

    internal int index
    {
        set { GetComponent<Image>().sprite = sprites[value]; }
    }
}

public class SimpleContainerButton : MonoBehaviour
{
    public Image icon;
    public Text title;
}

public class BaseUIButtonScript : MonoBehaviour
{
}
