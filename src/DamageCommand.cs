/*
 * Takes a fixed amount of health from every non-player character within a radius of the local
 * player. Both arguments must parse as integers, and the search uses a physics sphere overlap on
 * the character layers only.
 */
using System;
using Troublemaker.Client;
using UnityEngine;

namespace TroubleMaker.Client.Commands
{
    internal class DamageCommand : AbstractCommand
    {
        
        internal override void onCommand(string[] args)
        {
            if (args.Length < 2)
            {
                Plugin.GetLogger().LogError("Not enough arguments");
                return;
            }

            if (!Int32.TryParse(args[0], out int radius))
            {
                Plugin.GetLogger().LogError($"Radius ({args[0]}) is not a number");
                return;
            }

            if (!Int32.TryParse(args[1], out int damage))
            {
                Plugin.GetLogger().LogError($"Damage ({args[1]}) is not a number");
                return;
            }
            
            // Restricts the overlap to the two character layers, so terrain and other colliders
            // are never returned.
            int mask = LayerMask.GetMask("character", "character_noenv");
            foreach (Collider col in Physics.OverlapSphere(Player.m_localPlayer.transform.position, radius, mask))
            {
                // Players are skipped even when they sit on a character layer, so only creatures
                // are hurt.
                if (col.GetComponent<Character>() != null && col.GetComponent<Player>() == null)
                {
                    Plugin.GetLogger().LogInfo($"Killing {col.GetComponent<Character>().m_name}");
                    var ch = col.GetComponent<Character>();
                    // Health is set directly instead of going through a hit. A damage of 30 on a
                    // creature at 100 leaves 70, and a negative damage raises health.
                    ch.SetHealth(ch.GetHealth() - damage);
                }
            }
        }
    }
}
