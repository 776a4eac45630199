/*
 * Clears all food from the local player.
 */
namespace TroubleMaker.Client.Commands
{
    internal class StarveCommand : AbstractCommand
    {

        internal override void onCommand(string[] args)
        {
            Player.m_localPlayer.ClearFood();
        }
    }
}
