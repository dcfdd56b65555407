/*
 * Switches between menu screens, which are the direct children of this object matched by name.
 * MenuShow hides the screen named in currentMenu and activates the new one. DoAction maps button
 * action strings to screen changes and to calls into GameControl and services, and any unknown
 * action restarts the game. History records only Title and GameOver visits, so Back and Escape
 * return to the most recent of these, or quit when already on one. Press and release sounds are
 * paired so that the release waits until the press sound has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Menu : MonoBehaviour
{
    public AudioClip soundPress;

    public AudioClip soundRelease;

    /// <summary>
    /// Filled in Awake with every direct child in hierarchy order; MenuTransform searches this list
    /// by name.
    /// </summary>
    [HideInInspector]
    public List<Transform> menus;

    /// <summary>
    /// An empty string means no screen is shown, as after MenuHide.
    /// </summary>
    private string currentMenu = string.Empty;

    private string returnMenu = string.Empty;

    private GameControl gameControl;

    private bool ready = true;

    private float hideTimer = 10f;

    /// <summary>
    /// Real time at which the last press sound ends; PlayButtonRelease waits until then.
    /// </summary>
    private float soundTimer = 0f;

    /// <summary>
    /// Set when a replay has been requested but is not yet primed; the next MenuShow starts
    /// recording and clears it.
    /// </summary>
    private bool replayWanted = false;

    /// <summary>
    /// Stack of screen names; only Awake and MenuShow add to it, and only with Title or GameOver.
    /// </summary>
    private ArrayList history = new ArrayList();

    private void Update()
    {
        // Escape, Pause and Return all act as Back, except on Main, where they do nothing; when no
        // screen is shown, they open Main.
        if (Input.GetKeyDown("escape") || Input.GetKeyDown(KeyCode.Pause) || Input.GetKeyDown(KeyCode.Return))
        {
            if (currentMenu != "Main")
            {
                if (currentMenu == string.Empty)
                {
                    MenuShow("Main");
                }
                else
                {
                    MenuBack();
                }
            }
        }
    }

    private void Awake()
    {
        // Title starts visible and is put in history, Game is also left active, and every other
        // child starts hidden.
        foreach (Transform menu in base.transform)
        {
            this.menus.Add(menu);
            if (menu.name == "Title")
            {
                menu.gameObject.SetActive(true);
                this.currentMenu = "Title";
                this.history.Add(this.currentMenu);
            }
            else if (menu.name == "Game")
            {
                menu.gameObject.SetActive(true);
            }
            else
            {
                menu.gameObject.SetActive(false);
            }
        }
        this.gameControl = (GameControl)FindObjectOfType(typeof(GameControl));
    }

    public void PlayButtonPress()
    {
        this.gameControl.SoundPlay(this.soundPress);
        // Example: a 0.3 s press clip played at real time 10 stores 10.3, so a release at 10.1 is
        // delayed by 0.2 s.
        this.soundTimer = Time.realtimeSinceStartup + this.soundPress.length;
    }

    public void PlayButtonRelease()
    {
        float delay = this.soundTimer - Time.realtimeSinceStartup;
        if (delay > 0f)
        {
            base.Invoke("PlayButtonReleaseNow", delay);
            return;
        }
        this.PlayButtonReleaseNow();
    }

    private void PlayButtonReleaseNow()
    {
        this.gameControl.SoundPlay(this.soundRelease);
    }

    /// <summary>
    /// Handles button actions by name after cancelling any pending invoke of ShowMain. Most cases
    /// either show a screen of the same name or call into GameControl.
    /// </summary>
    public void DoAction(string action)
    {
        base.CancelInvoke("ShowMain");
        switch (action)
        {
            // Both actions fade out and reload through RestartCR rather than reloading at once.
            case "Restart":
            case "QuickStart":
                {
                    base.StartCoroutine("RestartCR");
                    return;
                }
            case "Language":
                {
                    this.MenuShow(action);
                    return;
                }
            // The language name is passed straight to the translation system, then Settings is
            // shown again.
            case "English":
            case "Italian":
            case "German":
            case "French":
            case "Spanish":
            case "Portuguese":
            case "Russian":
            case "Japanese":
            case "ChineseSimplified":
            case "ChineseTraditional":
            case "Korean":
                {
                    eTranslate.ChangeLanguage(action);
                    this.MenuShow("Settings");
                    return;
                }
            case "Share":
                {
                    return;
                }
            case "TutorialQuestion":
            case "Tutorial":
                {
                    this.MenuShow(action);
                    return;
                }
            case "TutorialYes":
                {
                    this.MenuShow("Tutorial");
                    this.gameControl.GameStart();
                    return;
                }
            case "TutorialNo":
            case "TutorialDone":
                {
                    this.MenuShow("Main");
                    this.gameControl.TutorialDone();
                    return;
                }
            case "Main":
                {
                    this.MenuShow(action);
                    return;
                }
            // Start acts only from the title or demo state, so presses in any other state are
            // ignored.
            case "Start":
                {
                    if (this.gameControl.state == "title" || this.gameControl.state == "demo")
                    {
                        this.MenuShow("Instructs");
                        this.gameControl.GameStart();
                        return;
                    }
                    return;
                }
            case "HowToDone":
                {
                    this.gameControl.GameStart();
                    return;
                }
            // Holding C, or a device lying face down, opens the Cheat screen instead of restoring
            // purchases.
            case "Restore":
                {
                    if (Input.GetKey(KeyCode.C))
                    {
                        this.MenuShow("Cheat");
                        return;
                    }
                    if (Input.deviceOrientation == DeviceOrientation.FaceDown)
                    {
                        this.MenuShow("Cheat");
                        return;
                    }
                    this.gameControl.StoreRestore();
                    return;
                }
            case "Credits":
                {
                    this.MenuShow(action);
                    return;
                }
            // With no screen shown, Back opens Main instead of going through history.
            case "Back":
                {
                    if (this.currentMenu == string.Empty)
                    {
                        this.MenuShow("Main");
                        return;
                    }
                    this.MenuBack();
                    return;
                }
            case "UnlockCoins":
                {
                    this.MenuShow("UnlockCoins");
                    return;
                }
            case "RewardTheme":
                {
                    this.MenuShow("RewardTheme");
                    return;
                }
            case "RewardCoins":
                {
                    this.MenuShow("RewardCoins");
                    return;
                }
            case "Reward":
                {
                    this.gameControl.Reward();
                    return;
                }
            case "Unlock":
                {
                    this.MenuShow("Unlock");
                    return;
                }
            // Toggles replay: if primed, recording stops; otherwise it primes and sets
            // replayWanted, so recording begins on the next MenuShow. In both cases GameControl's
            // UI is refreshed half a second later.
            case "Replay":
                {
                    if (eReplay.isPrimed)
                    {
                        eReplay.StopRecording();
                        this.replayWanted = false;
                    }
                    else
                    {
                        this.replayWanted = true;
                        this.gameControl.FeatureVideoCheck();
                        eReplay.Prime();
                    }
                    base.StartCoroutine("DelayedRefreshUICR");
                    return;
                }
            case "CoinDoubler":
                {
                    // The purchase is offered only while the doubler is not already owned.
                    if (!this.gameControl.coinDoubler)
                    {
                        this.gameControl.StoreBuy("com.elvonia.Dive.CoinDoubler", false);
                    }
                    return;
                }
            case "BatteryToggle":
                {
                    this.gameControl.BatteryToggle();
                    return;
                }
            case "CheatReward":
                {
                    eBonusTimer.Ready();
                    return;
                }
            case "CheatFreebie":
                {
                    this.gameControl.CheatFreebieIncr(1);
                    return;
                }
            case "CheatClear":
                {
                    this.gameControl.CheatClearAll();
                    return;
                }
            case "CheatCoins":
                {
                    this.gameControl.AddCoin(100);
                    return;
                }
            case "CheatToggle":
                {
                    this.gameControl.CheatToggle();
                    return;
                }
            case "SoundToggle":
                {
                    this.gameControl.SoundToggle();
                    return;
                }
            case "TutorialToggle":
                {
                    this.gameControl.TutorialToggle();
                    return;
                }
            case "Settings":
                {
                    this.MenuShow("Settings");
                    return;
                }
            case "MoreGames":
                {
                    this.gameControl.MoreGames();
                    return;
                }
            case "GameOver":
                {
                    // FeatureChoose runs before the GameOver screen appears; MenuBack does the
                    // same when it returns to GameOver.
                    this.gameControl.FeatureChoose();
                    this.MenuShow(action);
                    return;
                }
            case "Feature":
                {
                    this.gameControl.FeatureShow();
                    return;
                }
            case "Leaderboard":
                {
                    eSocial.ShowUI();
                    return;
                }
            case "Achievements":
                {
                    eSocial.ShowAchievementsUI();
                    return;
                }
            case "Quests":
                {
                    eQuests.ViewQuests();
                    return;
                }
            case "FriendInvite":
                {
                    this.MenuShow("FriendCoins");
                    return;
                }
            case "FriendCoins":
                {
                    this.gameControl.UpdateCharacterRewardIcon();
                    this.MenuShow(action);
                    return;
                }
            case "FreeCoins":
                {
                    eAds.VideoShow();
                    return;
                }
            case "Inventory":
                {
                    this.MenuShow(action);
                    return;
                }
            case "Crash":
                {
                    this.MenuShow(action);
                    return;
                }
        }
        // Any action not matched above, such as a misspelled name, ends here and restarts the
        // game.
        base.StartCoroutine("RestartCR");
    }

    private IEnumerator DelayedRefreshUICR()
    {
        // Waits using real time, so the wait is not affected by Time.timeScale.
        float done = Time.realtimeSinceStartup + 0.5f;
        while (Time.realtimeSinceStartup < done)
        {
            yield return null;
        }
        this.gameControl.RefreshUI();
        yield break;
    }

    /// <summary>
    /// Hides the banner, shows FadeOut, waits 0.75 s of real time, reloads through GameControl,
    /// then waits another 0.2 s before showing Title.
    /// </summary>
    private IEnumerator RestartCR()
    {
        eAds.BannerShow(false);
        this.MenuShow("FadeOut");
        float done = Time.realtimeSinceStartup + 0.75f;
        while (Time.realtimeSinceStartup < done)
        {
            yield return null;
        }
        this.gameControl.GameReload();
        done = Time.realtimeSinceStartup + 0.2f;
        while (Time.realtimeSinceStartup < done)
        {
            yield return null;
        }
        this.MenuShow("Title");
        yield break;
    }

    /// <summary>
    /// Simpler back step: hides the current screen, pops the last history entry (or uses GameOver
    /// when history is empty) and shows it, without MenuBack's quit and FeatureChoose steps.
    /// </summary>
    private void MenuBackORig()
    {
        this.MenuTransform(this.currentMenu).gameObject.SetActive(false);
        if (this.history.Count > 0)
        {
            this.currentMenu = string.Empty + this.history[this.history.Count - 1];
            this.history.RemoveAt(this.history.Count - 1);
        }
        else
        {
            this.currentMenu = "GameOver";
        }
        this.MenuTransform(this.currentMenu).gameObject.SetActive(true);
    }

    /// <summary>
    /// Pops the last Title or GameOver entry, using GameOver when history is empty. Example:
    /// history [Title, GameOver] while on Settings pops GameOver, runs FeatureChoose and shows
    /// GameOver, which MenuShow pushes back, leaving [Title, GameOver].
    /// </summary>
    private void MenuBack()
    {
        string newMenu = "GameOver";
        if (this.history.Count > 0)
        {
            newMenu = string.Empty + this.history[this.history.Count - 1];
            this.history.RemoveAt(this.history.Count - 1);
        }
        Debug.Log("currentMenu: " + this.currentMenu + ", newMenu: " + newMenu);
        // The entry was already popped above, so quitting from Title or GameOver still shortens
        // history.
        if (this.currentMenu == "GameOver" || this.currentMenu == "Title")
        {
            this.gameControl.QuitGame();
            return;
        }
        if (newMenu == "GameOver")
        {
            this.gameControl.FeatureChoose();
        }
        if (newMenu != this.currentMenu)
        {
            this.MenuShow(newMenu);
        }
    }

    /// <summary>
    /// Hides the shown screen and clears history; the resulting empty currentMenu makes Update and
    /// Back open Main.
    /// </summary>
    private void MenuHide()
    {
        if (this.currentMenu != string.Empty)
        {
            this.MenuTransform(this.currentMenu).gameObject.SetActive(false);
        }
        this.currentMenu = string.Empty;
        this.history.Clear();
    }

    private void MenuShow(string newMenu)
    {
        // A pending replay request starts recording on the first screen change after it.
        if (this.replayWanted)
        {
            eReplay.StartRecording();
            this.replayWanted = false;
        }
        // When currentMenu is empty, MenuTransform falls back to Title, so this step hides Title.
        this.MenuTransform(this.currentMenu).gameObject.SetActive(false);
        this.currentMenu = newMenu;
        // Only these two screens are pushed, and repeat visits push duplicate entries.
        if (this.currentMenu == "Title" || this.currentMenu == "GameOver")
        {
            this.history.Add(this.currentMenu);
        }
        this.MenuTransform(this.currentMenu).gameObject.SetActive(true);
    }

    /// <summary>
    /// Searches menus by child name; an unknown name logs a warning and returns the Title child
    /// instead, or null if no Title child exists either.
    /// </summary>
    private Transform MenuTransform(string thisMenu)
    {
        Transform result = null;
        foreach (Transform menu in this.menus)
        {
            if (menu.name == thisMenu)
            {
                result = menu;
                break;
            }
        }
        if (result == null)
        {
            Debug.LogWarning("No menu for: " + thisMenu);
            thisMenu = "Title";
            foreach (Transform fallback in this.menus)
            {
                if (fallback.name == thisMenu)
                {
                    result = fallback;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Replaces history with an empty list; unlike MenuHide, it leaves the current screen shown.
    /// </summary>
    private void ClearMenuHistory()
    {
        this.history = new ArrayList();
    }
}
