/*
 * Rebuilds the shared static scene from nothing, in this order: the local player with two worn
 * items, a creature 3 units away and one 50 units away, prefabs held by ZNetScene, a home point, a
 * debug wind, and last the plug-in. The static fields give callers direct handles to the player
 * and both creatures.
 */
using Troublemaker.Client;
using UnityEngine;

/// <summary>
/// The example host's world, built anew on each call: the local player, two creatures, the prefabs
/// and the plug-in, loaded as the loader does.
/// </summary>
public static class World
{
    public static Player Player;
    public static Character Near;
    public static Character Far;

    public static void Build()
    {
        // FindObjectsOfType returns an array, so Destroy can remove objects from the scene list
        // while this loop runs.
        foreach (var go in Object.FindObjectsOfType<GameObject>())
        {
            Object.Destroy(go);
        }

        // Both the character layer and a Collider are needed for Physics.OverlapSphere to return
        // this object.
        var player = new GameObject("Player") { layer = LayerMask.NameToLayer("character") };
        player.AddComponent<Collider>();
        Player = Player.m_localPlayer = player.AddComponent<Player>();
        Player.m_playerName = "Ragnar";
        Player.m_health = 60;
        Player.m_maxHealth = 100;
        Player.m_foods.AddRange(new[] { "Bread", "Fish" });
        Player.transform.position = new Vector3(10, 5, 20);
        // Turned to face +x, away from +z.
        Player.transform.rotation = Quaternion.Euler(0, 90, 0);
        // At quality 1 the maximum durability is just the base value, 100 for the axe and 200 for
        // the club.
        Player.GetInventory().GetAllItems().Add(Item("Axe", 1, 40, 100, 0));
        Player.GetInventory().GetAllItems().Add(Item("Club", 1, 150, 200, 0));

        // Near is 3 units from the player and Far is 50 units away, so a radius of 10 reaches only
        // Near.
        Near = Creature("Wolf", new Vector3(13, 5, 20)).GetComponent<Character>();
        Far = Creature("Bear", new Vector3(60, 5, 20)).GetComponent<Character>();

        var sword = new GameObject("Sword");
        // At quality 4 this sword's maximum is 200 + (4 - 1) * 50 = 350.
        sword.AddComponent<ItemDrop>().m_itemData = Item("Sword", 4, 200, 200, 50);
        var fireball = new GameObject("Fireball");
        fireball.AddComponent<Projectile>().m_damage.m_fire = 30;
        // Each prefab is stored by name and removed from the scene, so only the copies Instantiate
        // makes of it appear there.
        new ZNetScene(Creature("Wolf", Vector3.zero), sword, new GameObject("digg"), fireball);

        new Game().GetPlayerProfile().SetHomePoint(new Vector3(-50, 0, 30));
        new EnvMan().SetDebugWind(45, 1);

        // Added last because AddComponent calls Awake, which registers the console command that
        // acts on everything built above.
        new GameObject("BepInEx_Manager").AddComponent<Plugin>();
    }

    static ItemDrop.ItemData Item(string name, int maxQuality, float durability, float maxDurability, float durabilityPerLevel)
    {
        var item = new ItemDrop.ItemData { m_durability = durability };
        item.m_shared.m_name = name;
        item.m_shared.m_maxQuality = maxQuality;
        item.m_shared.m_maxDurability = maxDurability;
        item.m_shared.m_durabilityPerLevel = durabilityPerLevel;
        return item;
    }

    static GameObject Creature(string name, Vector3 position)
    {
        var creature = new GameObject(name) { layer = LayerMask.NameToLayer("character") };
        creature.transform.position = position;
        creature.AddComponent<Collider>();
        var character = creature.AddComponent<Character>();
        character.m_name = name;
        character.m_health = character.m_maxHealth = 100;
        // CharacterDrop.Clone copies this list, so changing a spawned copy's drops leaves the
        // prefab's flag true.
        creature.AddComponent<CharacterDrop>().m_drops.Add(new CharacterDrop.Drop());
        return creature;
    }
}
