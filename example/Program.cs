// The example host: builds the world, loads the plug-in, then runs each line read from standard input
// through the game's console and prints the world after it.
using System;
using System.Linq;
using UnityEngine;

// Must come first: besides building the scene, it adds the plug-in, whose Awake registers the
// troublemaker word with the console.
World.Build();
string line;
// Stops when ReadLine returns null at the end of input; a blank line still loops, and
// TryRunCommand returns at once because it splits into no words.
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    try
    {
        Terminal.TryRunCommand(line);
    }
    catch (Exception e)
    {
        // As the engine does, an exception in a command is logged and the game goes on.
        Console.WriteLine(e);
    }
    // Runs after every line, even one that threw, so each command's effect prints right below its
    // echo.
    PrintWorld();
}

static void PrintWorld()
{
    var player = Player.m_localPlayer;
    Console.WriteLine($"  player {player.GetPlayerName()} at {player.transform.position}, health {player.GetHealth()}/{player.m_maxHealth}, foods {player.m_foods.Count}");
    foreach (var item in player.GetInventory().GetAllItems())
    {
        Console.WriteLine($"  item {item.m_shared.m_name}: durability {item.m_durability}/{item.GetMaxDurability()}");
    }
    // The dictionary holds only raised skills; the filter also hides one whose level ended at zero
    // or below.
    foreach (var skill in player.GetSkills().m_skillLevels.Where(skill => skill.Value > 0))
    {
        Console.WriteLine($"  skill {skill.Key}: {skill.Value}");
    }
    var env = EnvMan.instance;
    Console.WriteLine(env.m_debugWind ? $"  debug wind: angle {env.m_debugWindAngle}, intensity {env.m_debugWindIntensity}" : "  debug wind: none");
    // Prefabs handed to ZNetScene were taken out of the scene, so only live objects are listed,
    // and the player is skipped since it was printed above.
    foreach (var go in UnityEngine.Object.FindObjectsOfType<GameObject>().Where(go => go != player.gameObject))
    {
        string text = $"  {go.name} at {go.transform.position}";
        var character = go.GetComponent<Character>();
        var drop = go.GetComponent<CharacterDrop>();
        var item = go.GetComponent<ItemDrop>();
        var projectile = go.GetComponent<Projectile>();
        if (character != null)
        {
            text += $": {character.m_name}, level {character.m_level}, health {character.GetHealth()}/{character.m_maxHealth}";
        }
        if (drop != null)
        {
            text += $", drops scale with level: {drop.m_drops.All(d => d.m_levelMultiplier)}";
        }
        if (item != null)
        {
            text += $": {item.m_itemData.m_shared.m_name}, quality {item.m_itemData.m_quality}, durability {item.m_itemData.m_durability}";
        }
        if (projectile != null)
        {
            // Reflection lists every field of the damage struct; Substring(2) drops the
            // two-character prefix, so m_fire prints as fire.
            var damage = typeof(HitData.DamageTypes).GetFields().Select(f => $"{f.Name.Substring(2)} {f.GetValue(projectile.m_damage)}");
            text += $": gravity {projectile.m_gravity}, damage {string.Join(", ", damage)}";
        }
        Console.WriteLine(text);
    }
}
