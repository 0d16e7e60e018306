using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The screens, the panel shown on the screen that is up, and the transition between screens.
/// </summary>
public class UserInterface : CustomUnitySingleton<UserInterface>
{
    /// <summary>
    /// By ScreenName.
    /// </summary>
    public GameObject[] screens;

    /// <summary>
    /// The title screen's first panel, since the title screen has no script of its own.
    /// </summary>
    public GameObject titlePanel;

    public GameObject levelSelect;
    public GameObject storePanel;
    public TransitionPanel transitionPanel;

    /// <summary>
    /// Named by their language.
    /// </summary>
    public Sprite[] flags;

    internal Dictionary<string, Sprite> flagSprites;

    GameObject currentPanel;

    protected override void CustomAwake()
    {
        flagSprites = flags.ToDictionary(flag => flag.name);
    }

    void Start()
    {
        changeScreen(ScreenName.Titlescreen);
    }

    /// <summary>
    /// Only the given screen shows, so a change to the screen that is up restarts it.
    /// </summary>
    public void changeScreen(ScreenName screen, GameObject panel = null, Action onDone = null)
    {
        transitionPanel.gameObject.SetActive(true);
        foreach (GameObject item in screens)
        {
            item.SetActive(false);
        }
        screens[(int)screen].SetActive(true);

        if (screen == ScreenName.Titlescreen)
        {
            setPanelEnabled();
            setBasePanel(titlePanel);
        }
        if (panel != null)
        {
            goToPanel(panel);
        }
        transitionPanel.forceEndTransition();
        onDone?.Invoke();
    }

    /// <summary>
    /// A screen that comes up closes the panel left open by the last one.
    /// </summary>
    public void setPanelEnabled()
    {
        goToPanel(null);
    }

    public void setBasePanel(GameObject panel)
    {
        goToPanel(panel);
    }

    public void setNewBasePanel(GameObject panel, Action onDone)
    {
        goToPanel(panel);
        onDone?.Invoke();
    }

    public void goToPanel(GameObject panel)
    {
        if (currentPanel != null)
        {
            currentPanel.SetActive(false);
        }
        currentPanel = panel;
        if (panel != null)
        {
            panel.SetActive(true);
        }
    }

    public bool isPanelActive(GameObject panel)
    {
        return currentPanel == panel;
    }
}
