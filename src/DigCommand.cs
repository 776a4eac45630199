/*
 * Spawns a prefab looked up by the fixed name "digg" in a vertical column under the player and in
 * further columns on a circle around that point. onCommand takes a required depth plus an optional
 * radius and point count and passes them to Spawn. Spawn uses PointOnCircle to place the ring of
 * columns.
 */
using Troublemaker.Client;
using UnityEngine;

namespace TroubleMaker.Client.Commands
{
    internal class DigCommand : AbstractCommand
    {

        internal override void onCommand(string[] args)
        {
            // Defaults used when the optional radius and point count are omitted.
            float radius = 1;
            int points = 4;
            if (args.Length < 1)
            {
                Plugin.GetLogger().LogError("Not enough arguments, required Depth");
                return;
            }

            if (!float.TryParse(args[0], out float depthF))
            {
                Plugin.GetLogger().LogError($"Depth ({args[0]}) is not a number");
                return;
            }

            // A failed parse still writes 0 into radius, but the method returns right away, so
            // that value is never used.
            if (args.Length > 1 && !float.TryParse(args[1], out radius))
            {
                Plugin.GetLogger().LogError($"Radius ({args[1]}) is not a number");
                return;
            }

            if (args.Length > 2 && !int.TryParse(args[2], out points))
            {
                Plugin.GetLogger().LogError($"Points ({args[2]}) is not a number");
                return;
            }

            GameObject go = ZNetScene.instance.GetPrefab("digg");

            // A missing prefab ends the command silently, with no log entry.
            if (!go)
            {
                return;
            }

            Spawn(go, depthF, radius, points);
        }

        private void Spawn(GameObject prefab, float depth, float radius, int points)
        {
            // Angle step between ring columns: 4 points gives 90°, and 6 gives 60°.
            float interval = 360f / points;
            // One instance every half unit from 1 down to the depth. Depth 3 gives d = 1, 1.5, 2,
            // 2.5, 3, which is five instances. Mathf.Abs makes a negative depth act like a
            // positive one, and any depth below 1 spawns nothing.
            for (float d = 1F; d <= Mathf.Abs(depth); d += 0.5F)
            {
                Object.Instantiate(
                   prefab,
                   Player.m_localPlayer.transform.position + Vector3.down * d,
                   Quaternion.identity
               );
            }
            // The loop runs from 0 to points inclusive. With 4 points it visits 0°, 90°, 180°,
            // 270° and 360°, and the first and last land on the same spot.
            for (int i = 0; i <= points; i++)
            {
                float angle = i * interval;
                Vector3 pos = PointOnCircle(Vector3.zero, radius, angle);

                Plugin.GetLogger().LogInfo(pos);
                for (float d = 1F; d <= Mathf.Abs(depth); d += 0.5F)
                {
                    Object.Instantiate(
                       prefab,
                       Player.m_localPlayer.transform.position + (Vector3.down * d) + pos,
                       Quaternion.identity
                   );
                }

            }
        }

        /// <summary>
        /// Returns an offset in the horizontal plane. Sine goes to x and cosine to z, so 0° points
        /// along +z and 90° along +x: radius 2 at 90° gives (2, 0, 0).
        /// </summary>
        private Vector3 PointOnCircle(Vector3 center, float radius, float ang)
        {
            Vector3 pos;
            pos.x = center.x + radius * Mathf.Sin((float)(ang * (System.Math.PI / 180)));
            pos.z = center.z + radius * Mathf.Cos((float)(ang * (System.Math.PI / 180)));
            pos.y = center.y;
            return pos;
        }
    }
}
