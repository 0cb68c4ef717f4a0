// The host: does the engine's part. It registers the scenes and prefabs, loads the first scene
// and runs the loop, one step per line of standard input, printing the screen after each.
using System;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Scenes.register();
            PlayerLoop.startScene(args.Length > 0 ? args[0] : "Loading");
            PlayerLoop.frame();
            Console.WriteLine(Screen.render());
            string line;
            while (!PlayerLoop.quitRequested && (line = Console.ReadLine()) != null)
            {
                string error = Screen.step(line);
                if (error != null)
                {
                    Console.WriteLine(error);
                    continue;
                }
                Console.WriteLine(Screen.render());
            }
            return 0;
        }
    }
}
