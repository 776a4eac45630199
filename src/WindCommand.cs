using Troublemaker.Client;
using UnityEngine;

namespace TroubleMaker.Client.Commands
{
    /// <summary>
    /// Arguments: an angle in degrees, then a type. Both must be numbers before the debug wind is set
    /// to that angle, with the type as its intensity.
    /// </summary>
    internal class WindCommand : AbstractCommand
    {
        
        internal override void onCommand(string[] args)
        {
            if (args.Length < 2)
            {
                Plugin.GetLogger().LogError("Not enough arguments");
                return;
            }

            if (!float.TryParse(args[0], out float angleF))
            {
                Plugin.GetLogger().LogError($"Angle ({args[0]}) is not a number");
                return;
            }

            
            if (!float.TryParse(args[1], out float type))
            {
                Plugin.GetLogger().LogError($"type ({args[1]}) is not a number");
                return;
            }

            float x = Mathf.Sin(Mathf.Deg2Rad * angleF);
            float y = Mathf.Cos(Mathf.Deg2Rad * angleF);

            EnvMan.instance.SetDebugWind(angleF, type);
        }
    }
}
