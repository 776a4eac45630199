/*
 * Shows a message to the local player. The first argument selects the message type, and the rest
 * are joined into the text with a player-name placeholder filled in.
 */
using System.Collections.Generic;
using System.Linq;
using Troublemaker.Client;
namespace TroubleMaker.Client.Commands
{
    internal class MessageCommand : AbstractCommand
    {
        
        internal override void onCommand(string[] args)
        {
            if (args.Length < 1)
            {
                Plugin.GetLogger().LogError("Not enough arguments");
                return;
            }

            // The number is cast straight to MessageHud.MessageType without any range check.
            if (!System.Int32.TryParse(args[0], out int type))
            {
                Plugin.GetLogger().LogError($"type ({args[0]}) is not a number (1 for top left, 2 for center)");
                return;
            }

            // Drops the type argument so only the message words remain to be joined with single
            // spaces.
            List<string> toParse = args.ToList();
            toParse.RemoveAt(0);

            var message = string.Join(" ", toParse);
            // Every occurrence of {player_name} becomes the local player's name.
            message = message.Replace("{player_name}", Player.m_localPlayer.GetPlayerName());

            Player.m_localPlayer.Message((MessageHud.MessageType)type, message);
        }
    }
}
