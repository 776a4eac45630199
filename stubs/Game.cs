// Stand-in of the host game: the types, in the global namespace as the game has them, that the
// plug-in's commands act on, with only the members that the plug-in, the example host and the
// tests call. Its console runs typed lines; its HUD is standard output.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the game's prefabs by name. Prefabs are assets, not scene objects: holding one takes it out
/// of the scene. The area within loadedRadius of the local player counts as loaded.
/// </summary>
public class ZNetScene
{
    public static ZNetScene instance;
    readonly Dictionary<string, GameObject> namedPrefabs = new Dictionary<string, GameObject>();
    const float loadedRadius = 64;

    public ZNetScene(params GameObject[] prefabs)
    {
        instance = this;
        foreach (var prefab in prefabs)
        {
            namedPrefabs[prefab.name] = prefab;
            UnityEngine.Object.Destroy(prefab);
        }
    }

    public GameObject GetPrefab(string name)
    {
        namedPrefabs.TryGetValue(name, out var prefab);
        return prefab;
    }

    public bool IsAreaReady(Vector3 point)
    {
        return Vector3.Distance(point, Player.m_localPlayer.transform.position) <= loadedRadius;
    }
}

public class Character : MonoBehaviour
{
    public string m_name;
    public int m_level = 1;
    public float m_health;
    public float m_maxHealth;

    public void SetLevel(int level)
    {
        m_level = level;
    }

    public float GetHealth()
    {
        return m_health;
    }

    public void SetHealth(float health)
    {
        m_health = health;
    }

    /// <summary>
    /// Raises health by hp, never past the maximum; the game's floating text is not drawn here.
    /// </summary>
    public void Heal(float hp, bool showText)
    {
        m_health = Math.Min(m_health + hp, m_maxHealth);
    }
}

public class Player : Character
{
    public static Player m_localPlayer;
    public string m_playerName;
    public readonly List<string> m_foods = new List<string>();
    readonly Inventory m_inventory = new Inventory();
    readonly Skills m_skills = new Skills();
    // The game sets these while it loads a distant area; the stand-in moves the player at once, so
    // only reflection writes them.
#pragma warning disable CS0169, CS0649
    float m_teleportTimer;
    bool m_teleporting;
#pragma warning restore CS0169, CS0649

    public string GetPlayerName()
    {
        return m_playerName;
    }

    public void Message(MessageHud.MessageType type, string msg)
    {
        Console.WriteLine($"[HUD {type}] {msg}");
    }

    public Inventory GetInventory()
    {
        return m_inventory;
    }

    public Skills GetSkills()
    {
        return m_skills;
    }

    public void ClearFood()
    {
        m_foods.Clear();
    }

    /// <summary>
    /// Refused while a teleport is under way; otherwise the player is put there at once.
    /// </summary>
    public bool TeleportTo(Vector3 pos, Quaternion rot, bool distantTeleport)
    {
        if (m_teleporting)
        {
            return false;
        }
        transform.position = pos;
        transform.rotation = rot;
        return true;
    }
}

public class CharacterDrop : MonoBehaviour
{
    public List<Drop> m_drops = new List<Drop>();

    public class Drop
    {
        public bool m_levelMultiplier = true;
    }

    internal override Component Clone()
    {
        var copy = (CharacterDrop)base.Clone();
        copy.m_drops = m_drops.ConvertAll(drop => new Drop { m_levelMultiplier = drop.m_levelMultiplier });
        return copy;
    }
}

public class ItemDrop : MonoBehaviour
{
    public ItemData m_itemData;

    public class ItemData
    {
        public SharedData m_shared = new SharedData();
        public int m_quality = 1;
        public float m_durability;

        public class SharedData
        {
            public string m_name;
            public int m_maxQuality = 1;
            public float m_maxDurability;
            public float m_durabilityPerLevel;

            internal SharedData Clone()
            {
                return (SharedData)MemberwiseClone();
            }
        }

        /// <summary>
        /// Each quality level above 1 adds durabilityPerLevel to the maximum.
        /// </summary>
        public float GetMaxDurability()
        {
            return m_shared.m_maxDurability + Math.Max(0, m_quality - 1) * m_shared.m_durabilityPerLevel;
        }

        internal ItemData Clone()
        {
            var copy = (ItemData)MemberwiseClone();
            copy.m_shared = m_shared.Clone();
            return copy;
        }
    }

    internal override Component Clone()
    {
        var copy = (ItemDrop)base.Clone();
        copy.m_itemData = m_itemData?.Clone();
        return copy;
    }
}

public class Inventory
{
    readonly List<ItemDrop.ItemData> m_inventory = new List<ItemDrop.ItemData>();

    public List<ItemDrop.ItemData> GetAllItems()
    {
        return m_inventory;
    }
}

public class HitData
{
    public struct DamageTypes
    {
        public float m_damage;
        public float m_blunt;
        public float m_slash;
        public float m_pierce;
        public float m_chop;
        public float m_pickaxe;
        public float m_fire;
        public float m_frost;
        public float m_lightning;
        public float m_poison;
        public float m_spirit;
    }
}

public class Projectile : MonoBehaviour
{
    public float m_gravity;
    public HitData.DamageTypes m_damage;
}

public class MessageHud
{
    public enum MessageType
    {
        TopLeft = 1,
        Center = 2
    }
}

public class Skills
{
    public enum SkillType
    {
        None,
        Swords,
        Axes,
        Bows,
        Run,
        Jump,
        Swim
    }

    public readonly Dictionary<SkillType, float> m_skillLevels = new Dictionary<SkillType, float>();

    /// <summary>
    /// Raises the skill whose name matches, in any case; a name that matches none raises nothing.
    /// </summary>
    public void CheatRaiseSkill(string name, float value)
    {
        foreach (SkillType type in Enum.GetValues(typeof(SkillType)))
        {
            if (string.Equals(type.ToString(), name, StringComparison.OrdinalIgnoreCase))
            {
                m_skillLevels.TryGetValue(type, out float level);
                m_skillLevels[type] = level + value;
            }
        }
    }
}

public class EnvMan
{
    public static EnvMan instance;
    public bool m_debugWind;
    public float m_debugWindAngle;
    public float m_debugWindIntensity;

    public EnvMan()
    {
        instance = this;
    }

    public void SetDebugWind(float angle, float intensity)
    {
        m_debugWind = true;
        m_debugWindAngle = angle;
        m_debugWindIntensity = intensity;
    }
}

public class Game
{
    public static Game instance;
    readonly PlayerProfile m_playerProfile = new PlayerProfile();

    public Game()
    {
        instance = this;
    }

    public PlayerProfile GetPlayerProfile()
    {
        return m_playerProfile;
    }
}

public class PlayerProfile
{
    Vector3 m_homePoint;
    Vector3 m_customSpawnPoint;
    bool m_haveCustomSpawnPoint;

    public void SetHomePoint(Vector3 point)
    {
        m_homePoint = point;
    }

    public Vector3 GetHomePoint()
    {
        return m_homePoint;
    }

    public void SetCustomSpawnPoint(Vector3 point)
    {
        m_customSpawnPoint = point;
        m_haveCustomSpawnPoint = true;
    }

    public bool HaveCustomSpawnPoint()
    {
        return m_haveCustomSpawnPoint;
    }

    public Vector3 GetCustomSpawnPoint()
    {
        return m_customSpawnPoint;
    }
}

/// <summary>
/// The game's console: commands register by their word, and a typed line runs the command its first
/// word names.
/// </summary>
public class Terminal
{
    static readonly Dictionary<string, ConsoleCommand> commands = new Dictionary<string, ConsoleCommand>();

    public delegate void ConsoleEvent(ConsoleEventArgs args);

    public class ConsoleEventArgs
    {
        /// <summary>
        /// The typed words, the command's word first.
        /// </summary>
        public string[] Args;
    }

    public class ConsoleCommand
    {
        readonly ConsoleEvent action;

        public ConsoleCommand(string command, string description, ConsoleEvent action)
        {
            this.action = action;
            commands[command] = this;
        }

        internal void Run(string[] words)
        {
            action(new ConsoleEventArgs { Args = words });
        }
    }

    public static void TryRunCommand(string line)
    {
        var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        if (commands.TryGetValue(words[0], out var command))
        {
            command.Run(words);
        }
        else
        {
            Console.WriteLine($"Unknown command {words[0]}");
        }
    }
}
