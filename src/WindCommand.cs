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

            // Factor to turn degrees into radians, pi / 180.
            float deg = 0.0174532925f;
            float x = Mathf.Sin(deg * angleF);
            float y = Mathf.Cos(deg * angleF);

            EnvMan.instance.SetDebugWind(angleF, type);
        }
    }
}
