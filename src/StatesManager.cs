/*
 * Tracks the single current GameState and carries out each transition. A transition may switch the
 * active camera, pause or resume the theme music, store a message for display, or show fireworks,
 * and then records the new state through setState, which also logs it. The is... queries compare
 * against that stored state, which holds the enum's default value until the first transition.
 */
using UnityEngine;

public sealed class StatesManager : Singleton<StatesManager>
{
    #region private members

    GameState m_State;

    #endregion

    #region constructors

    private StatesManager() { }

    #endregion

    #region private functions

    private void setState(GameState state)
    {
        Console.info("Game state changed to: " + state);

        this.m_State = state;
    }

    #endregion

    #region public fucntions

    public bool isState(GameState state)
    {
        return m_State == state;
    }

    public void menuGroups()
    {
        setState(GameState.MenuGroups);
    }

    public void menuLevels()
    {
        setState(GameState.MenuLevels);
    }

    public void play()
    {
        Singleton<CameraManager>.Instance.enableMain();
        Singleton<AudioManager>.Instance.resumeMainTheme();
        setState(GameState.Playing);
    }

    public void pause()
    {
        Singleton<CameraManager>.Instance.enableMain();
        Singleton<AudioManager>.Instance.pauseMainTheme();
        setState(GameState.Paused);
    }

    public void observe()
    {
        // Observing only changes the camera; the music keeps whatever state it had.
        Singleton<CameraManager>.Instance.enableObserver();
        setState(GameState.Observing);
    }

    public void loading()
    {
        setState(GameState.Loading);
    }

    /// <summary>
    /// showToast and showHint store their text in DataManager before changing state, so the message
    /// is already in place when the new state is set.
    /// </summary>
    public void showToast(string message)
    {
        Singleton<DataManager>.Instance.setMessage(message);
        setState(GameState.Toast);
    }

    public void showDialog()
    {
        setState(GameState.Dialog);
    }

    public void showHint(string message)
    {
        Singleton<DataManager>.Instance.setMessage(message);
        this.showDialog();
    }

    /// <summary>
    /// The reason is both logged and stored as the displayed message. The state is set to Failed
    /// before the game-over sound plays.
    /// </summary>
    public void lose(string reason)
    {
        Console.info("Level failed because of " + reason);
        Singleton<DataManager>.Instance.setMessage(reason);

        Singleton<CameraManager>.Instance.enableSatellite();
        setState(GameState.Failed);

        Singleton<AudioManager>.Instance.gameOverSound();
    }

    /// <summary>
    /// Returns false and changes nothing unless the key target is reached. Otherwise it logs the
    /// score and stars, shows the Fireworks-tagged object, switches to the satellite camera and
    /// sets Completed before returning true.
    /// </summary>
    public bool win()
    {
        if (Singleton<TargetsManager>.Instance.isTargetReached() == false)
        {
            return false;
        }

        Console.info("Level completed. Score: " + Singleton<TargetsManager>.Instance.getScore()
            + "; Stars: " + Singleton<TargetsManager>.Instance.getStars());

        GameObject fireworks = GameObject.FindGameObjectWithTag(Tags.Fireworks.ToString());
        fireworks.renderer.enabled = true;

        Singleton<CameraManager>.Instance.enableSatellite();
        setState(GameState.Completed);

        return true;
    }

    public void edit() 
    {
        setState(GameState.Edit);
    }

    public bool isPlaying()
    {
        return this.m_State == GameState.Playing;
    }

    public bool isCompleted()
    {
        return this.m_State == GameState.Completed;
    }

    public bool isFailed()
    {
        return this.m_State == GameState.Failed;
    }

    public bool isPaused()
    {
        return this.m_State == GameState.Paused;
    }

    public bool isObserving()
    {
        return this.m_State == GameState.Observing;
    }

    public bool isEdit()
    {
        return this.m_State == GameState.Edit;
    }

    #endregion
}
