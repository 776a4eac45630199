/*
 * Raises one of the local player's skills by an amount. It runs only when the skill name matches a
 * Skills.SkillType value and the amount parses as a float.
 */
using System;
using Troublemaker.Client;

namespace TroubleMaker.Client.Commands
{
    internal class SkillCommand : AbstractCommand
    {
        
        internal override void onCommand(string[] args)
        {
            var player = Player.m_localPlayer;

            if (args.Length < 2)
            {
                Plugin.GetLogger().LogError("Not enough arguments");
                return;
            }

            if (!System.Single.TryParse(args[1], out float amount))
            {
                Plugin.GetLogger().LogError($"Value ({args[1]}) is not a number");
                return;
            }
            // Enum.TryParse without the ignore-case flag is case-sensitive, and it also accepts
            // numeric strings. The check uses the name as typed, but the call below receives it
            // lower-cased.
            if (!System.Enum.TryParse(args[0], out Skills.SkillType skillType))
            {
                Plugin.GetLogger().LogError($"Value ({args[0]}) is not a valid Skill");
                return;
            }

            player.GetSkills().CheatRaiseSkill(args[0].ToLower(), amount);
        }

        
    }
}
