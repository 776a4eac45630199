/*
 * Spawns copies of a named prefab around the local player from arguments for name, distance,
 * quantity, level and an optional custom name. onCommand checks and parses the arguments in order,
 * stops at the first failure, looks up the prefab and calls Spawn once per copy. Spawn places each
 * copy at a random point at the given distance, sets the level and name of creatures, and sets
 * quality and durability for items. The customName field passes the optional name from onCommand
 * to Spawn.
 */
using System;
using Troublemaker.Client;
using UnityEngine;

namespace TroubleMaker.Client.Commands
{
    internal class SpawnCommand : AbstractCommand
    {
        /// <summary>
        /// Assigned only when a fifth argument is present, so it keeps a name from an earlier
        /// command. Spawn prefixes names only when it is non-empty.
        /// </summary>
        string customName = "";
        internal override void onCommand(string[] args)
        {
            if (args.Length < 4)
            {
                Plugin.GetLogger().LogError("Not enough arguments");
                return;
            }

            if (!Int32.TryParse(args[1], out int distance))
            {
                Plugin.GetLogger().LogError($"Distance ({args[1]}) is not a number");
                return;
            }

            if (!Int32.TryParse(args[2], out int quantity))
            {
                Plugin.GetLogger().LogError($"Quantity ({args[2]}) is not a number");
                return;
            }

            if (!Int32.TryParse(args[3], out int level))
            {
                Plugin.GetLogger().LogError($"Level ({args[3]}) is not a number");
                return;
            }

            // The custom name is a single argument, so only its first word is used.
            if (args.Length > 4)
            {
                customName = args[4];
            }

            string objectName = args[0];
            GameObject go = ZNetScene.instance.GetPrefab(objectName);

            // Unity's bool conversion is false for a missing prefab, which is then reported in the
            // log and on screen.
            if (!go)
            {
                Plugin.GetLogger().LogError($"Prefab not found: {objectName}");
                Player.m_localPlayer.Message(MessageHud.MessageType.TopLeft, $"Missing object {objectName}");
                return;
            }

            for (int i = 0; i < quantity; i++)
            {
                Spawn(go, distance, level);
            }
        }

        private void Spawn(GameObject prefab, float distance, int level)
        {
            // A normalized random point from the unit sphere scaled by distance: distance 3 places
            // each copy on a sphere of radius 3 around the player.
            Vector3 random = UnityEngine.Random.insideUnitSphere;
            random.Normalize();
            random *= distance;

            // Copies always spawn with identity rotation, not the player's facing.
            var creature = UnityEngine.Object.Instantiate(
                    prefab,
                    Player.m_localPlayer.transform.position + random,
                    Quaternion.identity
                );
            var character = creature.GetComponent<Character>();
            if (character != null)
            {
                character.SetLevel(level);
                if (customName.Length > 0)
                {
                    // The custom name is prefixed rather than replacing the name, so "Big" and
                    // "Troll" give "Big Troll".
                    character.m_name = customName + " " + character.m_name;
                }
            }

            var item = creature.GetComponent<ItemDrop>();
            if (item != null && item.m_itemData != null)
            {
                if (customName.Length > 0)
                {
                    item.m_itemData.m_shared.m_name = customName + " " + item.m_itemData.m_shared.m_name;
                }
                // Quality is the level capped at the item's maximum, so level 3 with a maximum of
                // 4 gives 3. Durability is then filled to the maximum for that quality.
                item.m_itemData.m_quality = Math.Min(level, item.m_itemData.m_shared.m_maxQuality);
                item.m_itemData.m_durability = item.m_itemData.GetMaxDurability();
            }
        }
    }
}
