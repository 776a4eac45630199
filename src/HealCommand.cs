/*
 * Changes the local player's health by a given amount. It heals for zero or positive amounts and
 * subtracts directly for negative ones.
 */
using Troublemaker.Client;
using UnityEngine;

namespace TroubleMaker.Client.Commands
{
    internal class HealCommand : AbstractCommand
    {
        
        internal override void onCommand(string[] args)
        {
            if (args.Length < 1)
            {
                Plugin.GetLogger().LogError("Not enough arguments");
                return;
            }

            if (!System.Single.TryParse(args[0], out float amount))
            {
                Plugin.GetLogger().LogError($"Amount ({args[0]}) is not a number");
                return;
            }

            // Heal is only used for amounts that are not negative. A negative amount is applied by
            // setting health, so -20 at 80 health leaves 60.
            if (amount < 0)
            {
                Player.m_localPlayer.SetHealth(Player.m_localPlayer.GetHealth() + amount);
                return;
            }
            Player.m_localPlayer.Heal(amount, true);
        }
    }
}
