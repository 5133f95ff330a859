/*
 * Plays one-shot sound effects for game events, and starts, pauses and resumes the main theme
 * AudioSource. Effects go through play, which does nothing when sound is disabled in
 * PreferencesManager. Start and resume of the theme depend on the music setting instead. Most
 * effects sound at the player's position, and the player object is found by tag once and cached.
 * The game over sound plays at the observer camera, whose audio listener is switched on first.
 */
using UnityEngine;


public sealed class AudioManager : Singleton<AudioManager>
{
    // Sound names
    public AudioClip m_Jump;
    public AudioClip m_Landed;
    public AudioClip m_CoinCollected;
    public AudioClip m_KeyCollected;
    public AudioClip m_TimeCollected;
    public AudioClip m_Teleport;
    public AudioClip m_FinishOpen;
    public AudioClip m_FinishReached;
    public AudioClip m_CountDown;
    public AudioClip m_GameOver;
    public AudioSource m_MainTheme;

    /// <summary>
    /// Theme playback position saved by pauseMainTheme and restored by resumeMainTheme; it stays 0
    /// until the first pause, so a resume before any pause starts from the beginning.
    /// </summary>
    private float m_TimePaused;
    private GameObject m_Player;

    private AudioManager() {}

    private GameObject getPlayer()
    {
        // Unity's overloaded == treats a destroyed player as null, so the tag lookup runs again
        // after the player object is replaced.
        if (m_Player == null)
            m_Player = GameObject.FindGameObjectWithTag(Tags.Player.ToString());
        return m_Player;
    }


    public void setMainTheme(AudioSource source)
    {
        m_MainTheme = source;
    }


    public void gameOverSound()
    {
        // The listener is enabled first so the game over clip, placed at the observer, can be
        // heard.
        CameraManager.Instance.enableObserverAudioListener();
        play(m_GameOver, CameraManager.Instance.getObserver().transform.position);
    }


    public void portalSound()
    {
        play(m_Teleport);
    }


    public void timeCollectedSound()
    {
        play(m_TimeCollected);
    }


    public void timeCountDownSound()
    {
        play(m_CountDown);
    }


    public void jumpSound()
    {
        play(m_Jump);
    }


    public void landedSound()
    {
        play(m_Landed);
    }


    public void finishOpenSound()
    {
        play(m_FinishOpen);
    }


    public void finishReachedSound()
    {
        play(m_FinishReached);
    }


    public void collectCoinSound()
    {
        play(m_CoinCollected);
    }


    public void collectKeySound()
    {
        play(m_KeyCollected);
    }


    public void startMainTheme()
    {
        if (PreferencesManager.Instance.isMusicEnabled() && m_MainTheme != null && !m_MainTheme.isPlaying)
        {
            // Unlike resume, start rewinds to 0; if the theme is already playing nothing changes.
            m_MainTheme.time = 0.0f;
            m_MainTheme.Play();
        }
    }


    public void pauseMainTheme()
    {
        if (m_MainTheme != null && m_MainTheme.isPlaying)
        {
            m_MainTheme.Pause();
            // Time is read after Pause, so the saved position is where playback stopped.
            m_TimePaused = m_MainTheme.time;
        }
    }


    public void resumeMainTheme()
    {
        if (PreferencesManager.Instance.isMusicEnabled() && m_MainTheme != null && !m_MainTheme.isPlaying)
        {
            // If music is disabled, nothing happens and the saved position is kept for a later
            // resume.
            m_MainTheme.time = m_TimePaused;
            m_MainTheme.Play();
        }
    }


    private void play(AudioClip clip)
    {
        play(clip, getPlayer().transform.position);
    }


    private void play(AudioClip clip, Vector3 position)
    {
        // PlayClipAtPoint creates a temporary source at the position, so effects need no
        // AudioSource on this object.
        if (PreferencesManager.Instance.isSoundEnabled())
            AudioSource.PlayClipAtPoint(clip, position);
    }
}
