using System;
using System.Linq;
using BepInEx;
using BepInEx.Logging;
using TroubleMaker.Client.Commands;

namespace Troublemaker.Client
{
    /// <summary>
    /// The plug-in the loader starts. It registers one console command, "troublemaker", whose first
    /// argument names the command to run, e.g. "troublemaker heal 20" runs HealCommand.
    /// </summary>
    [BepInPlugin(Guid, Name, Version)]
    public class Plugin : BaseUnityPlugin
    {
        const string Guid = "troublemaker.client";
        const string Name = "TroubleMaker";
        const string Version = "1.0.0";
        static ManualLogSource logger;

        internal static ManualLogSource GetLogger()
        {
            return logger;
        }

        private void Awake()
        {
            logger = Logger;
            new Terminal.ConsoleCommand(Name.ToLower(), "troublemaker <command> <arguments...>", RunCommand);
        }

        /// <summary>
        /// Finds the command class named by the second word, in any case, and runs a new instance with
        /// the words after it, so that no parsed value carries over to the next line.
        /// </summary>
        private static void RunCommand(Terminal.ConsoleEventArgs args)
        {
            if (args.Args.Length < 2)
            {
                GetLogger().LogError("Not enough arguments, requires a command");
                return;
            }

            Type type = typeof(AbstractCommand).Assembly.GetType($"{typeof(AbstractCommand).Namespace}.{args.Args[1]}Command", false, true);
            if (type == null || type.IsAbstract)
            {
                GetLogger().LogError($"Unknown command {args.Args[1]}");
                return;
            }

            var command = (AbstractCommand)Activator.CreateInstance(type);
            command.onCommand(args.Args.Skip(2).ToArray());
        }
    }
}
