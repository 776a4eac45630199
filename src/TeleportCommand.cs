/*
 * Teleports the local player by an x/z offset from its current position. It first clears two
 * private teleport fields through reflection, then retries a failed teleport.
 */
using HarmonyLib;
using System;
using Troublemaker.Client;
using UnityEngine;

namespace TroubleMaker.Client.Commands
{
    internal class TeleportCommand : AbstractCommand
    {
        /// <summary>
        /// Static, so the retry count is shared by every instance. It goes back to 0 after a
        /// success or after the third failed attempt.
        /// </summary>
        static int tries = 0;
        internal override void onCommand(string[] args)
        {
            try
            {
                if (args.Length < 2)
                {
                    Plugin.GetLogger().LogError("Not enough arguments");
                    return;
                }

                // float.Parse throws on bad input; the catch below logs the exception instead of
                // letting it escape.
                float x = float.Parse(args[0]);
                float z = float.Parse(args[1]);

                Player player = Player.m_localPlayer;
                if (player)
                {
                    // The y offset is 0, so the target keeps the player's current height and is
                    // relative, not absolute: arguments 10 and -5 move ten units along world x and
                    // five back along world z.
                    Vector3 pos = new Vector3(x, 0, z);
                    Vector3 newpos = player.transform.position + pos;
                    // Clears the private teleport timer and flag through reflection before each
                    // attempt, including the retries.
                    AccessTools.Field(typeof(Player), "m_teleportTimer").SetValue(Player.m_localPlayer, 0f);
                    AccessTools.Field(typeof(Player), "m_teleporting").SetValue(Player.m_localPlayer, false);
                    // The third TeleportTo argument depends only on whether the target area is
                    // already loaded: false when it is, true when it is not.
                    if (ZNetScene.instance.IsAreaReady(newpos))
                    {
                        if (!player.TeleportTo(newpos, player.transform.rotation, false))
                        {
                            // A failure re-runs the whole command synchronously. Counts 1 and 2
                            // retry, and the third failure resets the count, so at most three
                            // attempts are made.
                            tries++;
                            if (tries < 3)
                            {
                                onCommand(args);
                            }
                            else
                            {
                                tries = 0;
                            }
                        }
                        else
                        {
                            tries = 0;
                        }
                    }
                    else
                    {
                        if (!player.TeleportTo(newpos, player.transform.rotation, true))
                        {
                            tries++;
                            if (tries < 3)
                            {
                                onCommand(args);
                            }
                            else
                            {
                                tries = 0;
                            }
                        }
                        else
                        {
                            tries = 0;
                        }
                    }
                }
            }
            catch (Exception e)
            {

                Plugin.GetLogger().LogError("parse error:" + e.ToString());
            }
        }
    }
}
