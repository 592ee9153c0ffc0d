// The example host's console: starts the game on its first scene and reads typed commands.
using System;
using System.Globalization;
using System.Linq;
using StandIn;

namespace ExampleHost
{
    public static class Program
    {
        /// <summary>
        /// Turns echo on, starts the host and waits one frame step before the first command is
        /// read. It then reads lines until input ends. The first word picks the command and the
        /// rest are its arguments.
        /// </summary>
        public static void Main()
        {
            Host.Echo = true;
            Host.Start();
            Host.Wait(Engine.FrameStep);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // RemoveEmptyEntries drops the gaps that repeated spaces leave, so "wait   2"
                // gives two parts. A blank line gives none and is skipped.
                var parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0) continue;
                try
                {
                    switch (parts[0])
                    {
                        case "scene": Host.Load(parts[1]); Host.Wait(Engine.FrameStep); break;
                        // The invariant culture makes "0.5" read as half a second on any system
                        // locale.
                        case "wait": Host.Wait(float.Parse(parts[1], CultureInfo.InvariantCulture)); break;
                        case "click": Host.Click(parts[1], parts.Length > 2 ? parts[2] : null); break;
                        case "list": Console.Write(Host.List(parts[1])); break;
                        // For example, "event Boss Hit 3 big bang" passes "Boss", "Hit", 3 and
                        // "big bang". Words left out become 0 and null.
                        case "event": Host.Event(parts[1], parts[2], parts.Length > 3 ? int.Parse(parts[3]) : 0, parts.Length > 4 ? string.Join(" ", parts.Skip(4)) : null); break;
                        case "trigger": Host.Trigger(parts[1], parts[2]); break;
                        case "touch": Host.TouchDown(parts[1]); break;
                        case "screen": Console.Write(Host.Screen()); break;
                        // Quitting returns at once, so the Engine.Quit below runs only when input
                        // ends.
                        case "quit": Engine.Quit(); return;
                        default: Console.WriteLine("Commands: scene NAME | wait SECONDS | list NAME | click TARGET.Method [arg] | event TARGET NAME [INT] [STRING]"
                            + " | trigger TARGET OTHER | touch TARGET | screen | quit (TARGET: Name, Name#N, then .field ...)"); break;
                    }
                }
                catch (Exception e) when (!(e is OutOfMemoryException))
                {
                    // A missing argument (IndexOutOfRangeException) or a bad number
                    // (FormatException) is printed here, and the loop reads on.
                    Console.WriteLine(e.GetType().Name + ": " + e.Message);
                }
            }
            Engine.Quit();
        }
    }
}
