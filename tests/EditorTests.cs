/*
 * Drives the debug build's level editor with GameRun commands and checks the scene objects, the
 * level files written into the run's own copy of Assets, and what ImportManager reads back from
 * them. Each test starts a fresh GameRun, so a file saved in one test never reaches another.
 * describe turns a Location into sorted text lines, so a saved level and an expected one compare
 * line by line. The import test writes broken files beside the real ones and checks that each is
 * refused with its own logged error.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The level editor of the debug build, and the level files it reads and writes.
/// </summary>
public sealed class EditorTests
{
    private static GameObject selected()
    {
        // The selection is read afresh after every command, because placing, deleting, loading or
        // clicking can each change it.
        return Singleton<DataManager>.Instance.getObjectSelected();
    }

    [Fact]
    public void editorPlacesSelectsDeletesSavesAndPlays()
    {
        GameRun game = new GameRun();
        StatesManager menuStates = Singleton<StatesManager>.Instance;
        // The click is followed by one frame, so the checks below see the Editor scene.
        game.run("click Editor", "frames 1");
        Assert.Equal("Editor", PlayerLoop.sceneName);
        // The StatesManager captured in the menu must compare equal to null here, while the Editor
        // scene's own manager reports edit mode.
        Assert.True(menuStates == null);
        Assert.True(Singleton<StatesManager>.Instance.isEdit());

        // Alpha3 places a Block at the origin and selects it; Delete removes it, so the held
        // reference then compares equal to null.
        game.run("key Alpha3");
        GameObject block = selected();
        Assert.Equal("Block", block.tag);
        GameRun.near(Vector3.zero, block.transform.position);
        game.run("key Delete");
        Assert.True(block == null);

        // After these keys the selection sits at (1, 1, 0) and is a block carrying
        // WhenBrokenBlockActivated, while K has left no Key in the scene.
        game.run("key RightArrow", "key PageUp", "key LeftShift+Alpha1", "key LeftArrow", "key K");
        GameRun.near(new Vector3(1, 1, 0), selected().transform.position);
        Assert.NotNull(selected().GetComponent<WhenBrokenBlockActivated>());
        Assert.Null(GameObject.FindGameObjectWithTag("Key"));
        // New clears the level: nothing stays selected and no Block remains.
        game.run("click m_ButtonNew", "frames 1");
        Assert.True(selected() == null);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Block"));

        // Load reads the editor's current level back, five blocks, and puts the cursor at (0, 1,
        // 0); UpArrow then C place a Coin one step on, at (0, 1, 1).
        game.run("click m_ButtonLoad", "frames 1");
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("Block").Length);
        GameRun.near(new Vector3(0, 1, 0), GameObject.FindGameObjectWithTag("Cursor").transform.position);
        game.run("key UpArrow", "key C");
        Assert.Equal("Coin", selected().tag);
        GameRun.near(new Vector3(0, 1, 1), selected().transform.position);

        // Clicking screen point (400, 300) moves the selection to the Block at the origin.
        game.run("click 400 300");
        GameRun.near(Vector3.zero, selected().transform.position);
        Assert.Equal("Block", selected().tag);

        // After the swipe, Play writes the edited level, coin included, to Training3.txt and opens
        // Training3 in the Game scene with that single coin.
        game.run("touch 215 20 215 55", "click m_ButtonPlay", "frames 1");
        Assert.Contains("\"Coin\"", File.ReadAllText(Path.Combine(game.m_Folder, "Assets/Resources/levels/Training3.txt")));
        Assert.Equal("Game", PlayerLoop.sceneName);
        Assert.Equal("Training3", Singleton<DataManager>.Instance.getLevelName());
        Assert.Single(GameObject.FindGameObjectsWithTag("Coin"));

        // OK closes the level's dialog, Escape, Return and Editor lead back into the editor, and a
        // second Escape leaves it for the Menu scene.
        game.run("click m_ButtonOK", "frames 1", "key Escape", "click m_ButtonReturn", "click Editor", "key Escape", "frames 1");
        Assert.Equal("Menu", PlayerLoop.sceneName);
    }

    [Fact]
    public void aLevelBuiltFromNewSavesWithoutItsMissingStartAndLoadsAgain()
    {
        GameRun game = new GameRun();
        // New then Alpha2 build a level with one block and no start; saving must write no null for
        // the missing start, so Load can read the file back.
        game.run("click Editor", "frames 1", "click m_ButtonNew", "key Alpha2", "click m_ButtonSave", "click m_ButtonLoad");
        Assert.DoesNotContain("null", File.ReadAllText(Path.Combine(game.m_Folder, "Assets/Resources/levels/Training1.txt")));
        Assert.Single(GameObject.FindGameObjectsWithTag("Block"));
    }

    /// <summary>
    /// A level as text: blocks, objects with their normals, start, finish, keys and time.
    /// </summary>
    private static List<string> describe(Location location)
    {
        // Blocks give position and broken flag; objects give tag, position and normal, so an item
        // turned another way yields a different line.
        List<string> lines = location.getBlocks().Select(block => "Block " + block.getPosition() + " " + block.isBroken()).ToList();
        lines.AddRange(location.getObjects().Select(item => item.getTag() + " " + item.getPosition() + " " + item.getNormal()));
        lines.Add("Start " + location.getStart().getPosition() + " " + location.getStart().getNormal());
        lines.Add("Finish " + location.getFinish().getPosition() + " " + location.getFinish().getNormal());
        lines.Add("Keys " + location.getTargetCollect().getItemsRequired());
        // Sorting makes the comparison ignore the order in which blocks and objects are stored.
        lines.Sort();
        return lines;
    }

    [Fact]
    public void savedLevelImportsAsTheLevelLoadedWithWhatWasAdded()
    {
        GameRun game = new GameRun();
        // The swipe selects Training3, which is imported straight from its file to build the
        // expectation before anything is edited.
        game.run("click Editor", "frames 1", "touch 215 20 215 55", "frames 1");
        List<string> expected = describe(Singleton<ImportManager>.Instance.import("Training3"));
        // The edit adds one Key, so the required count goes from 1 to 2 and the key appears at (1,
        // 1, 4) with its normal along +x.
        expected.Remove("Keys 1");
        expected.Add("Keys 2");
        expected.Add("Key (1.0, 1.0, 4.0) (1.0, 0.0, 0.0)");
        expected.Sort();

        // After Right and four Ups, K places a Key whose up axis is +x; that axis is what the
        // saved normal must record.
        game.run("click m_ButtonLoad", "frames 1", "key RightArrow", "key UpArrow", "key UpArrow", "key UpArrow", "key UpArrow", "key K");
        GameRun.near(Vector3.right, selected().transform.up);
        game.run("click m_ButtonSave");

        Location saved = Singleton<ImportManager>.Instance.import("Training3");
        Assert.Equal(expected, describe(saved));
        // The edit leaves the time target alone, so the saved file keeps 45.
        Assert.Equal(45, saved.getTargetTime().getTimeLeft());
    }

    [Fact]
    public void importReadsEveryLevelTheMenusOfferAndRefusesMissingOrBrokenOnes()
    {
        GameRun game = new GameRun();
        game.run("click Editor", "frames 1");
        // The files go into this run's copy of the levels folder, so the project's own files stay
        // as they are.
        string levels = Path.Combine(game.m_Folder, "Assets/Resources/levels/");
        File.WriteAllText(levels + "Text.txt", "not a level");
        File.WriteAllText(levels + "Empty.txt", "{}");
        File.WriteAllText(levels + "Flat.txt", "{\"location\": {\"data\": [], \"objects\": [], \"targets\": []}}");
        File.WriteAllText(levels + "Bare.txt", "{\"location\": {\"gravity\": [0, -1, 0], \"data\": [], \"targets\": []}}");
        ImportManager import = Singleton<ImportManager>.Instance;

        // Each file is refused at a different check, and the errors must be logged in this order:
        // no file, unparseable text, no location, no gravity, no objects list.
        Assert.Null(import.import("Missing"));
        Assert.Null(import.import("Text"));
        Assert.Null(import.import("Empty"));
        Assert.Null(import.import("Flat"));
        Assert.Null(import.import("Bare"));
        Assert.Equal(new[]
        {
            "Error: Level Missing doesn't exists", "Error: Can't parse level file Text", "Error: 'Location' tag missing",
            "Error: Can't parse gravity value", "Error: Can't parse level objects"
        }, game.log.Where(line => line.StartsWith("Error:")));

        // Every group's nine levels are imported through the same name lookup the menus use, and
        // each must have a start and a finish; the failure message is the level name.
        foreach (LevelGroup group in Definitions.c_Groups)
        {
            Singleton<PreferencesManager>.Instance.setGroupSelected(group.getName());
            for (int level = 1; level <= 9; level++)
            {
                Singleton<PreferencesManager>.Instance.setLevelSelected(level);
                Location location = import.import(Singleton<DataManager>.Instance.getLevelName());
                Assert.True(location != null && location.getStart() != null && location.getFinish() != null, Singleton<DataManager>.Instance.getLevelName());
            }
        }
    }
}
