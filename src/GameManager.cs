/*
 * Reports whether Unity says the app runs on a mobile platform.
 */
using UnityEngine;

public static class GameManager
{
    public static bool isMobilePlatform => Application.isMobilePlatform;
}
