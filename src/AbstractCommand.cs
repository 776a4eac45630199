namespace TroubleMaker.Client.Commands
{
    /// <summary>
    /// Base of every console command. Plugin makes a new one for each typed line and passes it the
    /// words after the command's name.
    /// </summary>
    internal abstract class AbstractCommand
    {
        internal abstract void onCommand(string[] args);
    }
}
