/*
 * Starts the game through GameRun with chosen saved preferences and checks which controls the
 * menus draw, which lines the log gets and what PreferencesManager reports. Preferences are "key
 * value" lines such as score#Training1 3, written to the run's own PlayerPrefs file before the
 * program starts, so each test begins from a known save. screen() lists the names and texts drawn
 * in the last frame, so a count of m_TextureStar or m_TextureLevelLocked entries stands for what
 * the player sees.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The menus, dialogs and debug buttons, driven from the start.
/// </summary>
public sealed class MenuTests
{
    [Fact]
    public void groupMenuBrowsesGroupsAndShowsTheStarsALockedOneNeeds()
    {
        GameRun game = new GameRun();
        // The first group draws no Previous button and, with no scores saved, a star count of 0.
        Assert.DoesNotContain("m_ButtonPrevious", game.screen());
        Assert.Contains("0 m_TextureStar", game.screen());

        // The next group, Iceland, is locked: it shows the lock and the star count from
        // Definitions, and no Play button.
        game.run("click m_ButtonNext");
        Assert.Contains("Iceland", game.screen());
        Assert.Contains("m_TextureGroupLocked", game.screen());
        Assert.Contains("m_ButtonPrevious", game.screen());
        Assert.Contains(Definitions.c_GroupStarsRequired.ToString(), game.screen());
        Assert.DoesNotContain("m_ButtonPlay", game.screen());

        game.run("click m_ButtonPrevious");
        Assert.Contains("Training", game.screen());
        Assert.Contains("m_ButtonPlay", game.screen());
    }

    [Fact]
    public void enoughStarsUnlockTheNextGroupAndTheLastGroupHasNoNext()
    {
        // Scores of 3 and 2 add up to 5 stars; FinalFrontier, selected by the save, draws no Next
        // button and is still locked.
        GameRun game = new GameRun("score#Training1 3", "score#Training2 2", "selectedGroup FinalFrontier");
        Assert.Contains("5 m_TextureStar", game.screen());
        Assert.DoesNotContain("m_ButtonNext", game.screen());
        Assert.Contains("m_TextureGroupLocked", game.screen());

        // Four Previous clicks land on Iceland, which 5 stars already unlock, while Heaven stays
        // locked with them.
        game.run("click m_ButtonPrevious", "click m_ButtonPrevious", "click m_ButtonPrevious", "click m_ButtonPrevious", "frames 1");
        Assert.Contains("Iceland", game.screen());
        Assert.Contains("m_ButtonPlay", game.screen());
        Assert.True(Singleton<PreferencesManager>.Instance.isGroupUnlocked(LevelGroupName.Iceland));
        Assert.False(Singleton<PreferencesManager>.Instance.isGroupUnlocked(LevelGroupName.Heaven));
    }

    [Fact]
    public void soundAndMusicTogglesAreKeptAndTheThemeFollowsThem()
    {
        GameRun game = new GameRun();
        // Both toggles are switched off; the restart reads them back from the saved preferences,
        // so the Off buttons are drawn.
        game.run("click m_ButtonMusicOn", "click m_ButtonSoundOn");
        game.restart();
        Assert.Contains("m_ButtonMusicOff", game.screen());
        Assert.Contains("m_ButtonSoundOff", game.screen());

        // Two steps in Training1 reach the key's target, yet neither the theme nor the key sound
        // is played, since both are off.
        game.playTraining(1);
        game.forward(2);
        Assert.DoesNotContain("AudioSource.Play: MainTheme", game.log);
        Assert.DoesNotContain("AudioSource.PlayClipAtPoint: m_KeyCollected", game.log);
        Assert.True(Singleton<TargetsManager>.Instance.isTargetReached());

        // Turning both on again from the pause menu starts the theme at once and saves sound as
        // enabled.
        game.run("key Escape", "click m_ButtonMusicOff", "click m_ButtonSoundOff", "click m_ButtonPlay");
        Assert.Contains("AudioSource.Play: MainTheme", game.log);
        Assert.True(Singleton<PreferencesManager>.Instance.isSoundEnabled());
    }

    [Fact]
    public void servicesButtonsAreOfflineAndToastBeforeTheMenuReturns()
    {
        // The two saved scores, 3 and 1, are submitted as a total of 4 before the offline message
        // is drawn.
        GameRun game = new GameRun("score#Training1 3", "score#Training3 1");
        game.run("click m_ButtonLeaderboard", "frames 1");
        Assert.Contains("Please, connect to the Internet.", game.screen());
        Assert.Contains("PlayGameServices.submitScore: LEADERBOARD_ID_PLACEHOLDER 4", game.log);
        Assert.Contains("PlayGameServices.showLeaderboard: LEADERBOARD_ID_PLACEHOLDER AllTime", game.log);

        // After 90 frames the toast is still up, and 15 frames later the group menu is back.
        game.run("frames 90");
        Assert.True(GameRun.isState(GameState.Toast));
        game.run("frames 15");
        Assert.True(GameRun.isState(GameState.MenuGroups));

        // The achievements toast does not wait for frames; Escape closes it and returns to the
        // group menu.
        game.run("click m_ButtonAchievements");
        Assert.Contains("PlayGameServices.showAchievements", game.log);
        Assert.True(GameRun.isState(GameState.Toast));
        game.run("key Escape");
        Assert.True(GameRun.isState(GameState.MenuGroups));
    }

    [Fact]
    public void escapeAsksBeforeQuitting()
    {
        GameRun game = new GameRun();
        // Escape in the group menu asks first; Cancel returns without quitting and only OK sets
        // PlayerLoop.isQuit.
        game.run("key Escape", "frames 1");
        Assert.Contains("Are you sure you want to quit?", game.screen());

        game.run("click m_ButtonCancel");
        Assert.True(GameRun.isState(GameState.MenuGroups));
        Assert.False(PlayerLoop.isQuit);

        game.run("key Escape", "click m_ButtonOK");
        Assert.True(PlayerLoop.isQuit);
    }

    [Fact]
    public void levelMenuShowsLocksAndStarsAndOpensALevel()
    {
        // Training1 is open without any entry and Training2 is unlocked by the save, so two level
        // textures are drawn, seven locks fill the rest, and score 2 draws two stars.
        GameRun game = new GameRun("level#Training2 unlocked", "score#Training1 2");
        game.run("click m_ButtonPlay", "frames 1");
        Assert.Equal(new[] { "m_TextureLevels[0]", "m_TextureLevels[1]" }, game.screen().Where(name => name.StartsWith("m_TextureLevels[")));
        Assert.Equal(7, game.screen().Count(name => name == "m_TextureLevelLocked"));
        Assert.Equal(2, game.screen().Count(name => name == "m_TextureStar"));

        game.run("click m_BackButton");
        Assert.True(GameRun.isState(GameState.MenuGroups));

        // Choosing the second texture goes through the Loading state into the Game scene with
        // Training2.
        game.run("click m_ButtonPlay", "click m_TextureLevels[1]");
        Assert.Contains("Game state changed to: Loading", game.log);
        Assert.Equal("Game", PlayerLoop.sceneName);
        Assert.Equal("Training2", Singleton<DataManager>.Instance.getLevelName());
    }

    [Fact]
    public void debugButtonsShowTheConsoleUnlockResetAndPrintStatistics()
    {
        // A Runner count of 7 is saved so that Statistics can print it against its goal of 100.
        GameRun game = new GameRun("statistics#Runner 7");
        // BackQuote draws the debug text with the selected group; the Console button hides it
        // again a frame later.
        game.run("key BackQuote");
        Assert.Contains(game.screen(), name => name.Contains("Group selected: Training"));
        game.run("click Console", "frames 1");
        Assert.DoesNotContain(game.screen(), name => name.Contains("Group selected"));

        game.run("click Statistics");
        Assert.Contains("Runner progress: 7 of 100", game.log);

        // Unlock opens every level up to Universe 9; Reset locks them again, all but Training1.
        game.run("click Unlock");
        Assert.True(Singleton<PreferencesManager>.Instance.isLevelUnlocked(LevelGroupName.Universe, 9));
        game.run("click Reset");
        Assert.False(Singleton<PreferencesManager>.Instance.isLevelUnlocked(LevelGroupName.Universe, 1));
        Assert.False(Singleton<PreferencesManager>.Instance.isLevelUnlocked(LevelGroupName.Training, 2));
        Assert.True(Singleton<PreferencesManager>.Instance.isLevelUnlocked(LevelGroupName.Training, 1));
    }

    [Fact]
    public void textsComeFromTheLanguagesFileAndFallBackToTheirKey()
    {
        GameRun game = new GameRun();
        game.playTraining(1);
        Assert.Contains("Translations loaded for English language", game.log);
        // The English file supplies the Training1 hint, and Pause comes back as the same word.
        Assert.StartsWith("Roll forward", Singleton<TranslationsManager>.Instance.translate("TrainingHint1"));
        Assert.Equal("Pause", Singleton<TranslationsManager>.Instance.translate("Pause"));

        GameRun bare = new GameRun();
        // With English.xml deleted, the restart logs a warning and carries on, and a level still
        // starts and plays.
        File.Delete(Path.Combine(bare.m_Folder, "Assets/Resources/translations/English.xml"));
        bare.restart();
        Assert.Contains("Warning: English language is not supported. Using English.", bare.log);
        bare.playTraining(1);
        Assert.True(Singleton<StatesManager>.Instance.isPlaying());

        // The UI culture is set for the whole process, so finally restores it for the tests that
        // follow.
        CultureInfo culture = CultureInfo.CurrentUICulture;
        try
        {
            // Under German culture with no German file, English is loaded; once German.xml is
            // written and the game restarted, its single Pause entry is used.
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            GameRun german = new GameRun();
            Assert.Contains("Translations loaded for English language", german.log);
            File.WriteAllText(Path.Combine(german.m_Folder, "Assets/Resources/translations/German.xml"), "<?xml version=\"1.0\"?><resources><section><!-- Pause --><string name=\"Pause\">Pausiert</string></section></resources>");
            german.restart();
            Assert.Contains("Translations loaded for German language", german.log);
            Assert.Equal("Pausiert", Singleton<TranslationsManager>.Instance.translate("Pause"));
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }
}
