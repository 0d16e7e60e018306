/*
 * Grows or shrinks a list of active copies of the template to match number, adding and removing at
 * the end; Awake builds them only when number is positive.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds number copies of its element, each named with its 1-based place.
/// </summary>
public class UIDynamicTable : MonoBehaviour
{
    public GameObject element;
    public int number;

    internal List<GameObject> elementsList = new List<GameObject>();

    void Awake()
    {
        if (number > 0)
        {
            refresh();
        }
    }

    public void refresh()
    {
        while (elementsList.Count < number)
        {
            GameObject copy = Instantiate(element, transform);
            copy.name += elementsList.Count + 1;
            copy.SetActive(true);
            elementsList.Add(copy);
        }
        while (elementsList.Count > number)
        {
            // Removing at index number trims the tail, e.g. five copies with number 3 destroy copy
            // 4, then copy 5.
            DestroyImmediate(elementsList[number]);
            elementsList.RemoveAt(number);
        }
    }
}
