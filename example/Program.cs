// The example host's console: starts the game on its first scene and reads typed commands.
using System;
using System.Globalization;
using StandIn;

namespace ExampleHost
{
    public static class Program
    {
        public static void Main()
        {
            Host.Echo = true;
            Host.Start();
            Host.Wait(Engine.FrameStep);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0) continue;
                try
                {
                    switch (parts[0])
                    {
                        case "scene": Host.Load(parts[1]); Host.Wait(Engine.FrameStep); break;
                        case "wait": Host.Wait(float.Parse(parts[1], CultureInfo.InvariantCulture)); break;
                        case "click": Host.Click(parts[1], parts.Length > 2 ? parts[2] : null); break;
                        case "screen": Console.Write(Host.Screen()); break;
                        case "quit": Engine.Quit(); return;
                        default: Console.WriteLine("Commands: scene NAME | wait SECONDS | click Class.Method [arg] | screen | quit"); break;
                    }
                }
                catch (Exception e) when (!(e is OutOfMemoryException))
                {
                    Console.WriteLine(e.GetType().Name + ": " + e.Message);
                }
            }
            Engine.Quit();
        }
    }
}
