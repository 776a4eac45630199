/*
 * Restores every item in the local player's inventory to the maximum durability it reports.
 */
namespace TroubleMaker.Client.Commands
{
    internal class RepairAllCommand : AbstractCommand
    {

        internal override void onCommand(string[] args)
        {
            foreach (var item in Player.m_localPlayer.GetInventory().GetAllItems())
            {
                item.m_durability = item.GetMaxDurability();
            }
        }
    }
}
