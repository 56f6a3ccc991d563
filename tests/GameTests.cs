/*
 * Drives the compiled example as a child process. Dir makes a temporary working folder whose
 * PlayerPrefs.txt seeds the saved state, Run pipes a command script in and cuts the output at '[',
 * and Count finds text across those pieces. Calling Run twice on one folder starts the game twice
 * over the same saved file, which is how persistence between launches is checked. ClassTests
 * instead builds objects inside the test process with the stub engine, whose object list is static
 * and shared within that process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Water;
using Xunit;

// Each test types commands into the example, started in a folder of its own with its PlayerPrefs file. Its output splits
// into screens: [0] the first frame's messages, [1] the Menu, then one a command, each with the next command's messages.
public class GameTests
{
    /// <summary>
    /// This is the winning script: load Map1, run 8.4 s, jump twice a second apart, then run 3 s
    /// more. Its screens are [2], after the click, through [7], after the last wait.
    /// </summary>
    static readonly string[] Win = { "click Menu LoadScene Map1", "wait 8.4", "key Space", "wait 1", "key Space", "wait 3" };

    static string Dir(string prefs = "tutor=1")
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        // Spaces in prefs become line breaks, giving the key=value lines that the stub's
        // PlayerPrefs reads; an empty prefs string gives a file with no keys.
        File.WriteAllText(dir + "/PlayerPrefs.txt", prefs.Replace(' ', '\n'));
        return dir;
    }

    static string[] Run(string dir, params string[] commands)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", AppContext.BaseDirectory + "Example.dll");
        start.WorkingDirectory = dir;
        start.RedirectStandardInput = start.RedirectStandardOutput = true;
        using Process example = Process.Start(start);
        // Closing stdin makes the example's ReadLine return null, so the process exits and
        // ReadToEnd can finish.
        example.StandardInput.Write(string.Join("\n", commands));
        example.StandardInput.Close();
        // The text before the first '[' is screens[0]; each later piece starts with a "[scene
        // t=…]" prompt.
        return example.StandardOutput.ReadToEnd().Split('[');
    }

    /// <summary>
    /// This counts occurrences across all screens: splitting "axbx" by "x" gives three pieces, so
    /// the count is 2.
    /// </summary>
    static int Count(string[] screens, string text) => string.Concat(screens).Split(text).Length - 1;

    [Fact]
    public void MenuPlaysUnlockOnFirstLaunchOnlyAndLoadsTheMap()
    {
        string dir = Dir("");
        // The same folder is launched twice: the first launch plays the unlock, and the second,
        // which reads what the first saved, does not.
        Assert.Equal(1, Count(Run(dir), "Unlocked plays in"));
        string[] screens = Run(dir, "click Menu LoadScene Map1");
        Assert.Equal(0, Count(screens, "Unlocked plays in"));
        Assert.StartsWith("Map1 ", screens[2]);
    }

    [Fact]
    public void BuyingAMapNeedsItsPriceAndLasts()
    {
        string dir = Dir("");
        string[] screens = Run(dir, "key A", "key A", "key A", "click Map2 OpenMap", "click Map3 OpenMap", "click Menu LoadScene Menu");
        Assert.Equal(2, Count(screens, "Unlocked plays in"));
        // screens[5..] run from the first OpenMap click to the Menu reload. Run(dir)[1] is the
        // Menu of a fresh launch, so the lock state there was read back from the file.
        Assert.All(screens[5..], s => Assert.Contains("Coins: 100\n", s));
        Assert.All(screens[5..].Append(Run(dir)[1]), s => Assert.Contains("shown: Map3Lock |", s));
    }

    [Fact]
    public void SavedProgressLoadsAndTabWipesIt()
    {
        string dir = Dir("start1=1 coins=50 levelInMap0=5 levelInMap1=2");
        string[] screens = Run(dir, "key A", "key Tab");
        // screens[1] is the Menu built from the seeded prefs, before any key is pressed.
        Assert.Contains("50\n  Map1: Level 5/5\n  Map2: Level 2/5\n  Map3: Level 0/5\n  shown: Map3Lock", screens[1]);
        Assert.Contains("Coins: 150", screens[2]);
        // After Tab, a new launch in the same folder plays the unlock again, as on a launch with
        // no keys.
        Assert.Equal(1, Count(Run(dir), "Unlocked plays in"));
    }

    [Fact]
    public void AnalyticsStartsAndFacebookActivatesOnceInitialised()
    {
        string[] screens = Run(Dir(""), "click Menu LoadScene Menu");
        // screens[0] holds the messages of the first Menu build, and screens[1] those of the
        // reload in the same process.
        Assert.Contains("GameAnalytics initialised\nFB initialised", screens[0]);
        Assert.Contains("GameAnalytics initialised\nFB app activated", screens[1]);
    }

    [Fact]
    public void RunnerRunsToTheTargetAndWins()
    {
        string dir = Dir();
        string[] screens = Run(dir, Win);
        Assert.Contains("Level 1 / 5\n  Coins: 5\n  fill 0.72", screens[3]);
        Assert.Contains("Level 1 Complete !\n  Score: 70\n  AllCoins: 5\n  RunCoins: +5", screens[7]);
        Assert.DoesNotContain("Particles", string.Concat(screens));
        // The stub rewrites PlayerPrefs.txt on each SetInt, so the file can be checked straight
        // after the process ends.
        Assert.Contains("levelInMap0=1\nlevel=1", File.ReadAllText(dir + "/PlayerPrefs.txt"));
    }

    [Fact]
    public void JumpsFromTheGroundOnceMoreInTheAirNeverAThird()
    {
        string[] screens = Run(Dir(), "click Menu LoadScene Map1", "key Space", "wait 0.3", "key Space", "wait 0.3", "key Space", "wait 2", "swipe 0 0 9 9");
        Assert.Equal(3, Count(screens, "Player plays jump"));
        // Messages logged during a command land at the end of the previous screen, so the swipe's
        // messages follow screens[8], the screen after wait 2.
        Assert.Contains("jump\nUpRight", screens[8]);
    }

    [Fact]
    public void SlideLowersTheColliderForAWhile()
    {
        string[] screens = Run(Dir(), "click Menu LoadScene Map1", "key E", "wait 0.5", "wait 0.5");
        Assert.Matches(",0.82 (.|\n)*Dust", screens[4]);
        Assert.Matches(",1.12 (.|\n)*shown: Skin \\|", screens[5]);
    }

    [Fact]
    public void TapAttacksAndBreaksWhatTheWeaponTouches()
    {
        string[] screens = Run(Dir(), "click Menu LoadScene Map1", "wait 1.8", "swipe 5 5 5 5", "wait 1", "wait 1");
        Assert.Contains("shown: Trail Skin |", screens[4]);
        Assert.Contains("15\n  fill 0.24 |  shown: Skin BoxCoinParticles(Clone) KustParticles(Clone) |", screens[5]);
        Assert.Contains("shown: Skin |", screens[6]);
    }

    [Fact]
    public void CoinsAddUpTheJumperThrowsAndDeathOpensItsWindowLater()
    {
        string dir = Dir();
        string[] screens = Run(dir, "click Menu LoadScene Map1", "wait 7", "wait 1.4", "key Space", "wait 2", "wait 1");
        Assert.Contains("runner 42.12,10.70", screens[3]);
        Assert.Contains("coins=5", File.ReadAllText(dir + "/PlayerPrefs.txt"));
        Assert.Contains("shown: DeathParticles |", screens[6]);
        Assert.Contains("Score: 59\n  AllCoins: 5\n  RunCoins: +5\n  fill 0.84 |  shown: DeathParticles DeathWindow", screens[7]);
    }

    [Fact]
    public void StoneFallsRollsStopsAndGoes()
    {
        string[] screens = Run(Dir(), "click Menu LoadScene Map1", "wait 4", "wait 1", "wait 3", "wait 3");
        Assert.Contains("stone@17.9,29.8", screens[3]);
        Assert.Contains("stone@22.9,23.1", screens[4]);
        Assert.Contains("stone@33.0,1.0", screens[5]);
        Assert.DoesNotContain("stone@", screens[6]);
    }

    [Fact]
    public void CameraFollowsMapGrowsAndTheWallStopsTheRunner()
    {
        string[] screens = Run(Dir(), "click Menu LoadScene Map1", "wait 2.5", "wait 7", "wait 1");
        Assert.Contains("runner 15.12,1.12 camera 14.49,1.12 chunks 14,43 ", screens[3]);
        Assert.Contains("runner 53.04,1.12 camera 53.04,1.13 chunks 43,72 ", screens[4]);
        Assert.Contains("runner 53.04,", screens[5]);
    }

    [Fact]
    public void PauseStopsTimeUntilContinue()
    {
        string[] screens = Run(Dir(), "click Menu LoadScene Map1", "click UIInGame PauseButton", "wait 2", "click UIInGame ContinueButton");
        // At speed 6, one 0.02 s frame moves the runner 0.12. t=0.04 is the Menu frame plus the
        // Map1 load frame, and t holding at 0.04 through wait 2 shows those frames ran with zero
        // deltaTime.
        Assert.Matches("t=0.04] runner 0.12,(.|\n)*PauseWindow", screens[4]);
        // The ContinueButton frame moves the runner one more 0.12 step.
        Assert.Matches("runner 0.24,(.|\n)*shown: Skin \\|", screens[5]);
    }

    [Fact]
    public void EndOfLevelButtons()
    {
        // The second Win drops its first command, because the NextMap click itself loads the next
        // level. That makes screens[14] the one after wait 2, [15] after Reload_Btn and [16] after
        // Menu_btn.
        string[] screens = Run(Dir(), Win.Append("click UIInGame NextMap").Concat(Win[1..]).Append("wait 2").Append("click UIInGame Reload_Btn").Append("click UIInGame Menu_btn").ToArray());
        Assert.Contains("Level 2 / 5", screens[8]);
        Assert.Contains("Level 2 Complete !\n  Score: 80", screens[14]);
        Assert.Contains("runner 0.12,", screens[15]);
        Assert.StartsWith("Menu ", screens[16]);
    }

    [Fact]
    public void NextMapAfterTheFifthLevelOpensTheMenuAndTheNextMap()
    {
        // With levelInMap0=4, the win finishes level 5 of Map1.
        string[] screens = Run(Dir("tutor=1 levelInMap0=4"), Win.Append("click UIInGame NextMap").ToArray());
        Assert.Contains("Level 5 Complete !", screens[7]);
        Assert.Contains("Map1: Level 5/5\n  Map2: Level 0/5\n  Map3: Level 0/5\n  shown: Map3Lock", screens[8]);
    }

    [Fact]
    public void TutorialHoldsTheRunnerOnTheFirstStartOnly()
    {
        string[] screens = Run(Dir(""), "click Menu LoadScene Map1", "wait 1", "click Tutorial gotit", "click UIInGame Reload_Btn");
        // The runner stays at 0.00 while the tutorial shows, then moves 0.12 in the gotit frame.
        Assert.Matches("runner 0.00,(.|\n)*Tutorial", screens[3]);
        Assert.Contains("runner 0.12,", screens[4]);
        Assert.DoesNotContain("Tutorial", screens[5]);
    }

    [Fact]
    public void EverySecondLevelStartShowsTheVideoUnlessNoAds()
    {
        string[] twice = { "click Menu LoadScene Map1", "click UIInGame Reload_Btn" };
        string[] screens = Run(Dir(), twice);
        Assert.DoesNotContain("Ads:", screens[1]);
        Assert.Contains("Ads: showing rewardedVideo\nVideo completed", screens[2]);
        // With the noads=1 seed, no line of the whole run mentions an ad.
        Assert.Equal(0, Count(Run(Dir("tutor=1 noads=1"), twice), "Ads:"));
    }

    [Fact]
    public void WaterKeywordFollowsTheScript()
    {
        string[] screens = Run(Dir(), "click Menu LoadScene Map1", "click Water OnDisable", "click Water OnEnable");
        // screens[1..] are the Menu, Map1 and the two clicks. The word after "water " is cut to
        // three characters and trimmed, so "on " becomes on.
        Assert.Equal(new[] { "off", "on", "off", "on" }, screens[1..].Select(s => s.Split("water ")[1][..3].Trim()));
    }
}

// The first commit's classes joined directly, where no scene takes the path.
public class ClassTests
{
    [Fact]
    public void MeshContainerWritesTheEditedArraysBack()
    {
        Mesh mesh = new Mesh { vertices = new[] { Vector3.up }, normals = new[] { Vector3.up } };
        MeshContainer container = new MeshContainer(mesh);
        // The container's arrays are edited, but the mesh hands out copies, so it keeps y = 1
        // until Update writes them back.
        container.vertices[0] = container.normals[0] = -Vector3.up;
        Assert.Equal(1, mesh.vertices[0].y);
        container.Update();
        Assert.Equal(-1, mesh.vertices[0].y);
        Assert.Equal(-1, mesh.normals[0].y);
    }

    [Fact]
    public void NoSecondStoneWhileOneIsOut()
    {
        GameObject prefab = new GameObject("stone");
        prefab.AddComponent<Stone>();
        GameObject trap = new GameObject("trap");
        trap.AddComponent<StoneWrapper>().Stone = prefab.AddComponent<Rigidbody>();
        GameObject runner = new GameObject("runner") { tag = "Player" };
        CapsuleCollider body = runner.AddComponent<CapsuleCollider>();
        // InStone is static, so it is reset before the trap is triggered.
        UIInGame.InStone = false;
        // OnTriggerEnter is sent twice by hand, with no frame in between.
        trap.SendMessage("OnTriggerEnter", body);
        trap.SendMessage("OnTriggerEnter", body);
        // Engine.objects is static and can hold objects from other tests, so only clones named
        // stone(Clone) are counted.
        Assert.Single(Engine.objects, o => o.name == "stone(Clone)");
    }
}
