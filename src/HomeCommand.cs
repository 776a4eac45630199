/*
 * Teleports the local player to the profile's custom spawn point if one is set, and otherwise to
 * the home point.
 */
using UnityEngine;

namespace TroubleMaker.Client.Commands
{
    internal class HomeCommand : AbstractCommand
    {

        internal override void onCommand(string[] args)
        {
            Vector3 pos = Game.instance.GetPlayerProfile().GetHomePoint();
            // The custom spawn point takes priority over the home point read above.
            if (Game.instance.GetPlayerProfile().HaveCustomSpawnPoint())
            {
                pos = Game.instance.GetPlayerProfile().GetCustomSpawnPoint();
            }
            Player.m_localPlayer.TeleportTo(pos, Player.m_localPlayer.transform.rotation, true);
        }
    }
}
