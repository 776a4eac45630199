/*
 * Sets the durability of every item in the local player's inventory to one given value, capped per
 * item at that item's maximum.
 */
using System;
using Troublemaker.Client;

namespace TroubleMaker.Client.Commands
{
    internal class DurabilityCommand : AbstractCommand
    {
        internal override void onCommand(string[] args)
        {
            if (args.Length < 1)
            {
                Plugin.GetLogger().LogInfo("Not enough arguments, missing Durability");
                return;
            }

            if (!Single.TryParse(args[0], out float durability))
            {
                Plugin.GetLogger().LogInfo($"Durability ({args[0]}) is not a number.");
                return;
            }

            foreach (var item in Player.m_localPlayer.GetInventory().GetAllItems())
            {
                // Math.Min only caps at the top. With 50, an item of maximum 200 gets 50 and one
                // of maximum 30 gets 30; a negative value is stored as given.
                item.m_durability = Math.Min(durability, item.GetMaxDurability());
            }
        }
    }
}
