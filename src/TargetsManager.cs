/*
 * Tracks the running level's goals: a key target that decides completion, a coin target that
 * decides the score and stars, and an optional timer. Collection calls record progress, bump
 * achievement counters and play sounds, and collecting the last required key opens the finish.
 * Each frame while playing, Update counts the timer down and ends the level with a loss when the
 * timer fails. The time queries read the timer from the current Location rather than from
 * m_TargetTime.
 */
using UnityEngine;

public sealed class TargetsManager : Singleton<TargetsManager>
{
    #region member fields

    TargetCollect m_TargetCollectKeys;
    TargetCollect m_TargetCollectCoins;
    TargetTime m_TargetTime;

    #endregion

    #region constructors

    public TargetsManager() { }

    #endregion

    #region unity methods

    public void Awake()
    {
        // Until the setters run, both collect targets require zero items and there is no timer.
        m_TargetCollectCoins = new TargetCollect(0);
        m_TargetCollectKeys = new TargetCollect(0);
        m_TargetTime = null;
    }

    public void Update()
    {
        if (Singleton<StatesManager>.Instance.isPlaying() && m_TargetTime != null)
        {
            m_TargetTime.decrease();

            if (m_TargetTime.isFailed())
            {
                // lose moves the state out of Playing, so this branch does not fire again on later
                // frames.
                Singleton<StatesManager>.Instance.lose("Time out");
            }
        }
    }

    #endregion

    #region public methods

    public bool isTargetReached()
    {
        // Only keys decide completion; coins affect only the score and stars.
        return this.m_TargetCollectKeys.isReached();
    }

    public void setTargetCollectCoins(TargetCollect target)
    {
        this.m_TargetCollectCoins = target;
    }

    public void setTargetCollectKeys(TargetCollect target)
    {
        this.m_TargetCollectKeys = target;
    }

    public void setTargetTime(TargetTime target)
    {
        this.m_TargetTime = target;
    }

    public void collectKey()
    {
        Singleton<AchievementsManager>.Instance.addValue(AchievementName.Steward, 1);

        Singleton<AudioManager>.Instance.collectKeySound();

        m_TargetCollectKeys.itemCollected(Tags.Key.ToString());
        // isReached stays true after the last key, so any further key calls open again.
        if (m_TargetCollectKeys.isReached())
        {
            Singleton<DataManager>.Instance.getLocation().getFinish().open();
        }
    }

    public void collectCoin()
    {
        Singleton<AchievementsManager>.Instance.addValue(AchievementName.Numismatist, 1);

        Singleton<AudioManager>.Instance.collectCoinSound();

        m_TargetCollectCoins.itemCollected(Tags.Coin.ToString());
    }

    public void collectCapsule()
    {
        // With no timer, a capsule still plays its sound but adds no time.
        if (m_TargetTime != null)
        {
            m_TargetTime.increase();
        }

        Singleton<AudioManager>.Instance.timeCollectedSound();
    }

    public int getCountCoinsCollected()
    {
        return m_TargetCollectCoins.getItemsCollected();
    }

    public int getCountKeysCollected()
    {
        return m_TargetCollectKeys.getItemsCollected();
    }

    public int getCountKeysRequired()
    {
        return m_TargetCollectKeys.getItemsRequired();
    }

    public int? getTimeLeft()
    {
        TargetTime target = Singleton<DataManager>.Instance.getLocation().getTargetTime();
        if (target == null) return null;

        // The countdown sound is requested on every call made while the time left is exactly 3,
        // not just once.
        if (Singleton<StatesManager>.Instance.isPlaying() && target.getTimeLeft() == 3)
        {
            Singleton<AudioManager>.Instance.timeCountDownSound();
        }

        return target.getTimeLeft();
    }

    public int getTimeSpent()
    {
        TargetTime target = Singleton<DataManager>.Instance.getLocation().getTargetTime();
        // Untimed levels report int.MaxValue.
        if (target == null) return int.MaxValue;

        return target.getTimeSpent();
    }

    public float getScore()
    {
        return m_TargetCollectCoins.getScore();
    }

    public int getStars()
    {
        float score = this.getScore();
        // The thresholds are strict: a score of exactly 0.9 gives 2 stars, exactly 0.6 gives 1,
        // and 0 still gives 1.
        if (score > 0.9f) return 3;
        if (score > 0.6f) return 2;

        return 1;
    }
    #endregion
}
