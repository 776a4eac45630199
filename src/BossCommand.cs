/*
 * Spawns copies of a named prefab around the local player from arguments for name, distance,
 * quantity, level and an optional custom name. onCommand checks and parses the arguments in order
 * and stops at the first failure with a logged error. It then looks up the prefab and calls Spawn
 * once per copy. Spawn places each copy at a random point at the given distance and adjusts any
 * Character, CharacterDrop or ItemDrop component it has. The customName field carries the optional
 * name from onCommand into every Spawn call.
 */
using System;
using Troublemaker.Client;
using UnityEngine;

namespace TroubleMaker.Client.Commands
{
    internal class BossCommand : AbstractCommand
    {
        /// <summary>
        /// Assigned only when a fifth argument is present, so a name given to an earlier command
        /// stays in place for later ones that omit it; Spawn renames only when this is non-empty.
        /// </summary>
        string customName = "";
        internal override void onCommand(string[] args)
        {
            // Name, distance, quantity and level are required; the custom name is optional.
            if (args.Length < 4)
            {
                Plugin.GetLogger().LogError("Not enough arguments");
                return;
            }

            // The numbers parse as integers, so a value such as 2.5 is rejected rather than
            // rounded.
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

            if (args.Length > 4)
            {
                customName = args[4];
            }

            string objectName = args[0];
            GameObject go = ZNetScene.instance.GetPrefab(objectName);

            // Unity's bool conversion treats a missing prefab as false. The failure is shown both
            // in the log and on screen, and nothing is spawned.
            if (!go)
            {
                Plugin.GetLogger().LogError($"Prefab not found: {objectName}");
                Player.m_localPlayer.Message(MessageHud.MessageType.TopLeft, $"Missing object {objectName}");
                return;
            }

            // A quantity of zero or less makes this loop do nothing.
            for (int i = 0; i < quantity; i++)
            {
                Spawn(go, distance, level);
            }
        }

        private void Spawn(GameObject prefab, float distance, int level)
        {
            // A normalized random point from the unit sphere is a random direction. Scaling it
            // puts every copy exactly distance units from the player, possibly above or below:
            // distance 5 gives a point on a sphere of radius 5.
            Vector3 random = UnityEngine.Random.insideUnitSphere;
            random.Normalize();
            random *= distance;

            var creature = UnityEngine.Object.Instantiate(
                    prefab,
                    Player.m_localPlayer.transform.position + random,
                    Player.m_localPlayer.transform.rotation
                );
            // For creatures, the name is replaced outright, unlike SpawnCommand, which prefixes
            // it.
            var character = creature.GetComponent<Character>();
            if (character != null)
            {
                character.SetLevel(level);
                if (customName.Length > 0)
                {
                    character.m_name = customName;
                }
            }

            // Clears the m_levelMultiplier flag on every entry of the spawned creature's drop
            // list.
            var dropper = creature.GetComponent<CharacterDrop>();
            if (dropper != null)
            {
                foreach (var drop in dropper.m_drops)
                {
                    drop.m_levelMultiplier = false;
                }
            }

            var item = creature.GetComponent<ItemDrop>();
            if (item != null && item.m_itemData != null)
            {
                if (customName.Length > 0)
                {
                    item.m_itemData.m_shared.m_name = customName + " " + item.m_itemData.m_shared.m_name;
                }
                // Quality is capped at the item's maximum: level 5 with an m_maxQuality of 4 gives
                // quality 4. Durability is then set to the maximum for that quality.
                item.m_itemData.m_quality = Math.Min(level, item.m_itemData.m_shared.m_maxQuality);
                item.m_itemData.m_durability = item.m_itemData.GetMaxDurability();
            }
        }
    }
}
