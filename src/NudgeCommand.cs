/*
 * Moves the local player instantly by given distances along its own forward and right directions.
 */
using Troublemaker.Client;
using UnityEngine;

namespace TroubleMaker.Client.Commands
{
    internal class NudgeCommand : AbstractCommand
    {
        
        internal override void onCommand(string[] args)
        {
            if (args.Length < 2)
            {
                Plugin.GetLogger().LogInfo("Not enough arguments, requires Forward, Right");
                return;
            }

            if (!float.TryParse(args[0], out float forward))
            {
                Plugin.GetLogger().LogInfo($"Amount ({args[0]}) is not a number");
                return;
            }

            if (!float.TryParse(args[1], out float right))
            {
                Plugin.GetLogger().LogInfo($"Amount ({args[1]}) is not a number");
                return;
            }

            // The offset follows the player's facing, not the world axes. Arguments 2 and -1 move
            // two units forward and one to the left, and negative forward values move backward.
            // The transform is written directly, so no movement or collision step is involved.
            Player.m_localPlayer.transform.position += Player.m_localPlayer.transform.forward
                * forward + Player.m_localPlayer.transform.right
                * right;           
        }
    }
}
