using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the screens and popups that are the named children of "MenuCanvas"; one screen at a
/// time, with the earlier ones kept for GoBack.
/// </summary>
public class MenuSystem : MonoBehaviour
{
    private MenuScreen currentScreen;
    private readonly Stack<MenuScreen> history = new Stack<MenuScreen>();
    private readonly List<MenuScreen> openPopUps = new List<MenuScreen>();

    // Every screen and popup is saved active so that each wakes with the scene; once the scene
    // has woken, all but its first screen are hidden.
    private void Start()
    {
        GetCurrentScreen(null);
        foreach (MenuScreen screen in GetComponentsInChildren<MenuScreen>())
        {
            screen.gameObject.SetActive(screen == currentScreen);
        }
    }

    public MenuScreen GetScreen(string screenName)
    {
        foreach (MenuScreen screen in GetComponentsInChildren<MenuScreen>(true))
        {
            if (screen.gameObject.name == screenName)
            {
                return screen;
            }
        }
        return null;
    }

    public void ShowScreen(string screenName)
    {
        ShowScreen(GetScreen(screenName));
    }

    public void ShowScreen(MenuScreen screen, float delay = 0f, Action onShown = null)
    {
        RunAfter(delay, () =>
        {
            MenuScreen previous = GetCurrentScreen(screen);
            if (previous != null)
            {
                history.Push(previous);
            }
            SwitchTo(screen);
            onShown?.Invoke();
        });
    }

    public void ShowPopUp(string popUpName)
    {
        Open(GetScreen(popUpName));
    }

    public void ShowPopUp(PopUpMenu popUp)
    {
        Open(popUp);
    }

    public void GoBack(float delay)
    {
        RunAfter(delay, () =>
        {
            openPopUps.RemoveAll(popUp => !popUp.gameObject.activeSelf);
            if (openPopUps.Count > 0)
            {
                openPopUps[openPopUps.Count - 1].gameObject.SetActive(false);
                openPopUps.RemoveAt(openPopUps.Count - 1);
            }
            else if (history.Count > 0)
            {
                SwitchTo(history.Pop());
            }
        });
    }

    private void Open(MenuScreen popUp)
    {
        openPopUps.Add(popUp);
        popUp.gameObject.SetActive(true);
        popUp.OnShow();
    }

    private void SwitchTo(MenuScreen screen)
    {
        foreach (MenuScreen popUp in openPopUps)
        {
            popUp.gameObject.SetActive(false);
        }
        openPopUps.Clear();
        if (currentScreen != null && currentScreen != screen)
        {
            currentScreen.gameObject.SetActive(false);
        }
        currentScreen = screen;
        screen.gameObject.SetActive(true);
        screen.OnShow();
    }

    /// <summary>
    /// Before the first switch the current screen is whichever screen the scene left active.
    /// </summary>
    private MenuScreen GetCurrentScreen(MenuScreen next)
    {
        if (currentScreen == null)
        {
            foreach (MenuScreen screen in GetComponentsInChildren<MenuScreen>())
            {
                if (screen != next && !(screen is PopUpMenu))
                {
                    currentScreen = screen;
                    break;
                }
            }
        }
        return currentScreen != next ? currentScreen : null;
    }

    private void RunAfter(float delay, Action action)
    {
        if (delay > 0f)
        {
            StartCoroutine(RunAfterEnum(delay, action));
        }
        else
        {
            action();
        }
    }

    // Real time, so menus still open while the game is paused at time scale 0.
    private IEnumerator RunAfterEnum(float delay, Action action)
    {
        yield return new WaitForSecondsRealtime(delay);
        action();
    }
}
