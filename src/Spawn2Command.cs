/*
 * Spawns copies of a prefab above and around the local player and, for any that carry a Projectile
 * component, sets gravity and every damage type from the arguments. onCommand parses a required
 * prefab name, distance, quantity and height, then up to twelve optional floats into the class
 * fields. It calls Spawn once per copy with a height that grows with each copy. Spawn reads the
 * fields, so they must be filled before the loop runs.
 */
using System;
using Troublemaker.Client;
using UnityEngine;

namespace TroubleMaker.Client.Commands
{
    internal class Spawn2Command : AbstractCommand
    {
        /// <summary>
        /// Gravity and damage values shared between onCommand and Spawn. They keep their values
        /// between commands and start at 0.
        /// </summary>
        float gravity;
        float m_damage;
        float m_blunt;
        float m_slash;
        float m_pierce;
        float m_chop;
        float m_pickaxe;
        float m_fire;
        float m_frost;
        float m_lightning;
        float m_poison;
        float m_spirit;
        /// <summary>
        /// Argument order is name, distance, quantity, height, then gravity, total damage, blunt,
        /// slash, pierce, chop, pickaxe, fire, frost, lightning, poison and spirit.
        /// </summary>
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

            if (!Int32.TryParse(args[3], out int height))
            {
                Plugin.GetLogger().LogError($"Height ({args[3]}) is not a number");
                return;
            }

            // An omitted optional argument leaves its field as it was. A failed parse writes 0
            // into the field before the command returns.
            if (args.Length > 4 && !float.TryParse(args[4], out gravity))
            {
                Plugin.GetLogger().LogError($"Gravity ({args[4]}) is not a number");
                return;
            }

            if (args.Length > 5 && !float.TryParse(args[5], out m_damage))
            {
                Plugin.GetLogger().LogError($"Damage ({args[5]}) is not a number");
                return;
            }

            if (args.Length > 6 && !float.TryParse(args[6], out m_blunt))
            {
                Plugin.GetLogger().LogError($"m_blunt ({args[6]}) is not a number");
                return;
            }

            if (args.Length > 7 && !float.TryParse(args[7], out m_slash))
            {
                Plugin.GetLogger().LogError($"m_slash ({args[7]}) is not a number");
                return;
            }

            if (args.Length > 8 && !float.TryParse(args[8], out m_pierce))
            {
                Plugin.GetLogger().LogError($"m_pierce ({args[8]}) is not a number");
                return;
            }

            if (args.Length > 9 && !float.TryParse(args[9], out m_chop))
            {
                Plugin.GetLogger().LogError($"m_chop ({args[9]}) is not a number");
                return;
            }

            if (args.Length > 10 && !float.TryParse(args[10], out m_pickaxe))
            {
                Plugin.GetLogger().LogError($"m_pickaxe ({args[10]}) is not a number");
                return;
            }

            if (args.Length > 11 && !float.TryParse(args[11], out m_fire))
            {
                Plugin.GetLogger().LogError($"m_fire ({args[11]}) is not a number");
                return;
            }

            if (args.Length > 12 && !float.TryParse(args[12], out m_frost))
            {
                Plugin.GetLogger().LogError($"m_frost ({args[12]}) is not a number");
                return;
            }

            if (args.Length > 13 && !float.TryParse(args[13], out m_lightning))
            {
                Plugin.GetLogger().LogError($"m_lightning ({args[13]}) is not a number");
                return;
            }

            if (args.Length > 14 && !float.TryParse(args[14], out m_poison))
            {
                Plugin.GetLogger().LogError($"m_poison ({args[14]}) is not a number");
                return;
            }

            if (args.Length > 15 && !float.TryParse(args[15], out m_spirit))
            {
                Plugin.GetLogger().LogError($"m_spirit ({args[15]}) is not a number");
                return;
            }

            string objectName = args[0];
            GameObject go = ZNetScene.instance.GetPrefab(objectName);

            // A missing prefab is reported in the log and on screen, and nothing is spawned.
            if (!go)
            {
                Plugin.GetLogger().LogError($"Prefab not found: {objectName}");
                Player.m_localPlayer.Message(MessageHud.MessageType.TopLeft, $"Missing object {objectName}");
                return;
            }

            for (int i = 0; i < quantity; i++)
            {
                // Each copy starts higher than the last: height 10 gives 15, 30 and 45 for the
                // first three, and Spawn then raises each further at random.
                Spawn(go, distance, height * ((i + 1) * 1.5f));
            }
        }

        private void Spawn(GameObject prefab, float distance, float height)
        {
            // A random direction scaled to exactly distance units, which may point up or down as
            // well as sideways.
            Vector3 random = UnityEngine.Random.insideUnitSphere;
            random.Normalize();
            random *= distance;

            // Random.Range for floats adds between 0 and the height itself, so 15 becomes a value
            // from 15 to 30.
            height += UnityEngine.Random.Range(0, height);

            Vector3 up = Vector3.up * height;

            // The final position is the player's position, plus the random offset, plus the
            // vertical lift.
            Vector3 pos = Player.m_localPlayer.transform.position + random;
            pos += up;

            // Objects without a Projectile component are still spawned; they just get no gravity
            // or damage changes.
            var projectile = UnityEngine.Object.Instantiate(
                    prefab,
                    pos,
                    Player.m_localPlayer.transform.rotation
                ).GetComponent<Projectile>()
            ;
            if (projectile != null)
            {
                // Every field is written, including those never given, which then carry 0 or their
                // earlier value.
                projectile.m_gravity = gravity;
                projectile.m_damage.m_damage = m_damage;
                projectile.m_damage.m_blunt = m_blunt;
                projectile.m_damage.m_slash = m_slash;
                projectile.m_damage.m_pierce = m_pierce;
                projectile.m_damage.m_chop = m_chop;
                projectile.m_damage.m_pickaxe = m_pickaxe;
                projectile.m_damage.m_fire = m_fire;
                projectile.m_damage.m_frost = m_frost;
                projectile.m_damage.m_lightning = m_lightning;
                projectile.m_damage.m_poison = m_poison;
                projectile.m_damage.m_spirit = m_spirit;
            }
        }
    }
}
