/*
 * Sets health to zero for every non-player character within an integer radius of the local player,
 * found by a sphere overlap on the character layers.
 */
using Troublemaker.Client;
using UnityEngine;

namespace TroubleMaker.Client.Commands
{
    internal class KillCommand : AbstractCommand
    {
        internal override void onCommand(string[] args)
        {
            if (args.Length < 1)
            {
                Plugin.GetLogger().LogError("Not enough arguments");
                return;
            }

            if (!System.Int32.TryParse(args[0], out int radius))
            {
                Plugin.GetLogger().LogError($"Radius ({args[0]}) is not a number");
                return;
            }

            // Only colliders on these two layers come back from the overlap below.
            int mask = LayerMask.GetMask("character", "character_noenv");

            foreach (Collider col in Physics.OverlapSphere(Player.m_localPlayer.transform.position, radius, mask))
            {
                // A character component without a Player component marks a creature; players in
                // range are left untouched.
                if (col.GetComponent<Character>() != null && col.GetComponent<Player>() == null)
                {
                    Plugin.GetLogger().LogInfo($"Killing {col.GetComponent<Character>().m_name}");
                    col.GetComponent<Character>().SetHealth(0);
                }
            }
        }
    }
}
