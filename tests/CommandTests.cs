/*
 * Each test types lines into the game's console and then checks the world or the captured text.
 * Run redirects standard output around one line, and Copies finds spawned objects by the name
 * Instantiate gives them. Because the world, scene and console are statics, tests run one at a
 * time and each starts from a freshly built world.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The world and the console are statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test types lines into the game's console, with the plug-in loaded in the example's world.
/// </summary>
public class CommandTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts from the same rebuilt world.
    /// </summary>
    public CommandTests()
    {
        World.Build();
    }

    /// <summary>
    /// Captures HUD messages, log lines and console errors; the finally restores the real output
    /// even when a command throws, and the exception still fails the test.
    /// </summary>
    static string Run(string line)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Terminal.TryRunCommand(line);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    static GameObject[] Copies(string prefab)
    {
        // Instantiate names a copy after its original plus "(Clone)", and prefabs are out of the
        // scene, so this matches only spawned objects and not the built Wolf named plain "Wolf".
        return UnityEngine.Object.FindObjectsOfType<GameObject>().Where(go => go.name == prefab + "(Clone)").ToArray();
    }

    static Vector3 PlayerPosition
    {
        get { return World.Player.transform.position; }
    }

    static float[] Durabilities()
    {
        return World.Player.GetInventory().GetAllItems().Select(item => item.m_durability).ToArray();
    }

    [Fact]
    public void BossSpawnsCopiesAroundThePlayerAtTheLevel()
    {
        Run("troublemaker boss Wolf 5 3 4 Alpha");

        var wolves = Copies("Wolf");
        Assert.Equal(3, wolves.Length);
        foreach (var wolf in wolves)
        {
            // Equal to 3 decimal places, since the position comes from float arithmetic.
            Assert.Equal(5, Vector3.Distance(wolf.transform.position, PlayerPosition), 3);
            Assert.Equal(World.Player.transform.rotation, wolf.transform.rotation);
            Assert.Equal("Alpha", wolf.GetComponent<Character>().m_name);
            Assert.Equal(4, wolf.GetComponent<Character>().m_level);
            Assert.False(wolf.GetComponent<CharacterDrop>().m_drops[0].m_levelMultiplier);
        }
        // The prefab keeps its scaling drop, which shows each copy received its own drop list.
        Assert.True(ZNetScene.instance.GetPrefab("Wolf").GetComponent<CharacterDrop>().m_drops[0].m_levelMultiplier);

        // The level 9 is held to the sword's max quality of 4, and durability is then that
        // quality's maximum: 200 + 3 * 50 = 350.
        Run("troublemaker boss Sword 2 1 9 Old");

        var sword = Copies("Sword").Single().GetComponent<ItemDrop>().m_itemData;
        Assert.Equal("Old Sword", sword.m_shared.m_name);
        Assert.Equal(4, sword.m_quality);
        Assert.Equal(350, sword.m_durability);
    }

    [Fact]
    public void SpawnPutsTheNameInFrontAndKeepsDropsScaling()
    {
        Run("troublemaker spawn Wolf 5 2 3 Big");

        var wolves = Copies("Wolf");
        Assert.Equal(2, wolves.Length);
        foreach (var wolf in wolves)
        {
            Assert.Equal(5, Vector3.Distance(wolf.transform.position, PlayerPosition), 3);
            // Unlike boss, spawn leaves the rotation as identity and the drops scaling, and puts
            // the given name in front of the prefab name.
            Assert.Equal(Quaternion.identity, wolf.transform.rotation);
            Assert.Equal("Big Wolf", wolf.GetComponent<Character>().m_name);
            Assert.Equal(3, wolf.GetComponent<Character>().m_level);
            Assert.True(wolf.GetComponent<CharacterDrop>().m_drops[0].m_levelMultiplier);
        }

        int objects = UnityEngine.Object.FindObjectsOfType<GameObject>().Length;
        // An unknown prefab only prints a HUD message; the object count stays the same.
        Assert.Contains("[HUD TopLeft] Missing object Nothing", Run("troublemaker spawn Nothing 5 1 1"));
        Assert.Equal(objects, UnityEngine.Object.FindObjectsOfType<GameObject>().Length);
    }

    [Fact]
    public void Spawn2DropsProjectilesWithTheGivenValues()
    {
        // The last eleven numbers fill the damage fields in their declaration order, from m_damage
        // through m_spirit.
        Run("troublemaker spawn2 Fireball 2 3 10 -1 5 1 2 3 4 5 6 7 8 9 10");

        var fireballs = Copies("Fireball").Select(go => go.GetComponent<Projectile>()).ToArray();
        Assert.Equal(3, fireballs.Length);
        foreach (var fireball in fireballs)
        {
            var d = fireball.m_damage;
            Assert.True(fireball.transform.position.y > PlayerPosition.y);
            Assert.Equal(-1, fireball.m_gravity);
            Assert.Equal(new float[] { 5, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 },
                new[] { d.m_damage, d.m_blunt, d.m_slash, d.m_pierce, d.m_chop, d.m_pickaxe, d.m_fire, d.m_frost, d.m_lightning, d.m_poison, d.m_spirit });
        }

        // A bad value anywhere in the line creates no projectiles, so the three from before
        // remain.
        Assert.Contains("m_spirit (x) is not a number", Run("troublemaker spawn2 Fireball 2 3 10 -1 5 1 2 3 4 5 6 7 8 9 x"));
        Assert.Equal(3, Copies("Fireball").Length);
    }

    [Fact]
    public void DamageHitsOnlyOtherCharactersWithinTheRadius()
    {
        // Near, 3 units away, drops from 100 to 70; Far at 50 units and the player himself keep
        // their health.
        Run("troublemaker damage 10 30");

        Assert.Equal(70, World.Near.GetHealth());
        Assert.Equal(100, World.Far.GetHealth());
        Assert.Equal(60, World.Player.GetHealth());
    }

    [Fact]
    public void KillSetsOtherCharactersWithinTheRadiusToZero()
    {
        // A radius that fails to parse prints a message and changes no health.
        Assert.Contains("Radius (x) is not a number", Run("troublemaker kill x"));
        Assert.Equal(100, World.Near.GetHealth());

        Run("troublemaker kill 10");

        Assert.Equal(0, World.Near.GetHealth());
        Assert.Equal(100, World.Far.GetHealth());
        Assert.Equal(60, World.Player.GetHealth());
    }

    [Fact]
    public void DigStacksDiggBelowThePlayerAndOnTheRing()
    {
        Run("troublemaker dig 3");

        var digs = Copies("digg").Select(go => go.transform.position).ToArray();
        Assert.Equal(30, digs.Length);
        Assert.All(digs, pos => Assert.True(pos.y < PlayerPosition.y));
        // Horizontal distance only, leaving out y, so a copy straight below the player counts as
        // 0.
        var across = digs.Select(pos => Vector3.Distance(new Vector3(pos.x, 0, pos.z), new Vector3(PlayerPosition.x, 0, PlayerPosition.z))).ToArray();
        // Of the 30 copies, 5 sit directly beneath the player and 25 lie on the ring 1 unit out.
        Assert.Equal(5, across.Count(a => a < 0.001));
        Assert.Equal(25, across.Count(a => Math.Abs(a - 1) < 0.001));
    }

    [Fact]
    public void DurabilitySetsEachItemCappedAtItsMax()
    {
        Run("troublemaker durability 120");

        // The axe is capped at its maximum of 100; the club, with a maximum of 200, takes 120.
        Assert.Equal(new float[] { 100, 120 }, Durabilities());
    }

    [Fact]
    public void RepairAllFillsEachItemToItsMax()
    {
        Run("troublemaker repairall");

        Assert.Equal(new float[] { 100, 200 }, Durabilities());
    }

    [Fact]
    public void HealRaisesHealthUpToTheMaxAndANegativeAmountLowersIt()
    {
        Run("troublemaker heal 20");
        // 60 + 20 = 80, then 80 + 50 is held at 100 by Heal's Math.Min, then -30 brings it to 70,
        // since nothing floors the sum.
        Assert.Equal(80, World.Player.GetHealth());
        Run("troublemaker heal 50");
        Assert.Equal(100, World.Player.GetHealth());
        Run("troublemaker heal -30");
        Assert.Equal(70, World.Player.GetHealth());
        Assert.Contains("Not enough arguments", Run("troublemaker heal"));
    }

    [Fact]
    public void HomeGoesToTheCustomSpawnPointWhenSetElseHome()
    {
        Run("troublemaker home");
        // Positions are compared through ToString, rounded to two decimals, to avoid float noise.
        Assert.Equal("(-50.00, 0.00, 30.00)", PlayerPosition.ToString());

        // Once a custom spawn point is set, home goes there instead of to the home point.
        Game.instance.GetPlayerProfile().SetCustomSpawnPoint(new Vector3(7, 1, 7));
        Run("troublemaker home");
        Assert.Equal("(7.00, 1.00, 7.00)", PlayerPosition.ToString());
    }

    [Fact]
    public void MessageShowsTheTextWithThePlayerNameAndType()
    {
        // Type 2 is MessageType.Center, and {player_name} is replaced by the player's name.
        Assert.Contains("[HUD Center] Hello Ragnar !", Run("troublemaker message 2 Hello {player_name} !"));
        Assert.Contains("Not enough arguments", Run("troublemaker message"));
    }

    [Fact]
    public void NudgeMovesAlongThePlayersOwnAxes()
    {
        // The player faces +x, so its right is -z.
        Run("troublemaker nudge 2 1");

        // From (10, 5, 20): 2 along forward (1, 0, 0) plus 1 along right (0, 0, -1) gives (12, 5,
        // 19).
        Assert.Equal("(12.00, 5.00, 19.00)", PlayerPosition.ToString());
    }

    [Fact]
    public void SkillRaisesTheNamedSkillOnly()
    {
        Run("troublemaker skill Swords 10");
        Assert.Contains("Value (Magic) is not a valid Skill", Run("troublemaker skill Magic 5"));

        // Single checks there is exactly one Swords entry; the rejected Magic line added nothing.
        Assert.Equal(10, World.Player.GetSkills().m_skillLevels.Single(skill => skill.Key == Skills.SkillType.Swords).Value);
    }

    [Fact]
    public void StarveClearsTheFood()
    {
        Run("troublemaker starve");

        Assert.Empty(World.Player.m_foods);
    }

    [Fact]
    public void TeleportMovesByTheOffsetEvenWhileATeleportIsUnderWay()
    {
        Run("troublemaker teleport 5 -3");
        Assert.Equal("(15.00, 5.00, 17.00)", PlayerPosition.ToString());

        // Sets the flag that makes TeleportTo refuse, yet the player is still expected to move by
        // the offset from (15, 5, 17) to (20, 5, 14).
        typeof(Player).GetField("m_teleporting", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(World.Player, true);
        Run("troublemaker teleport 5 -3");
        Assert.Equal("(20.00, 5.00, 14.00)", PlayerPosition.ToString());

        Assert.Contains("parse error", Run("troublemaker teleport a 1"));
        // A parse error leaves the position where it was.
        Assert.Equal("(20.00, 5.00, 14.00)", PlayerPosition.ToString());
    }

    [Fact]
    public void WindSetsTheDebugWindOnlyForANumericAngleAndType()
    {
        // Build turns the debug wind on, so it is switched off first to show that the failed lines
        // leave it off.
        EnvMan.instance.m_debugWind = false;
        Assert.Contains("Angle (x) is not a number", Run("troublemaker wind x 1"));
        Assert.Contains("Not enough arguments", Run("troublemaker wind 90"));
        Assert.False(EnvMan.instance.m_debugWind);

        Run("troublemaker wind 90 0.5");
        Assert.True(EnvMan.instance.m_debugWind);
        Assert.Equal(90, EnvMan.instance.m_debugWindAngle);
        Assert.Equal(0.5f, EnvMan.instance.m_debugWindIntensity);
    }

    [Fact]
    public void PluginRunsAFreshCommandEachLineAndLogsAnUnknownOne()
    {
        // The level is padded to seven characters, giving "Error  ", and the plug-in's logger is
        // named TroubleMaker.
        Assert.Contains("[Error  :TroubleMaker] Unknown command fly", Run("troublemaker fly"));
        Assert.Contains("[Error  :TroubleMaker] Not enough arguments", Run("troublemaker"));

        Run("troublemaker boss Wolf 5 1 2 Alpha");
        Run("troublemaker boss Wolf 5 1 2");

        // The second line gives no name, and its copy is still named Wolf, so nothing parsed from
        // the first line carried over.
        Assert.Equal(new[] { "Alpha", "Wolf" }, Copies("Wolf").Select(go => go.GetComponent<Character>().m_name).OrderBy(n => n));
    }
}
