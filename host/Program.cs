// The start: plays the Unity player's part. It registers a builder for each scene, boots
// IntroScene, runs frames at 1/60 s and reads typed commands, one a line, from standard input.
using System;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Shell.Boot(Console.Out);
            string line;
            while (!Shell.Quit && (line = Console.ReadLine()) != null)
                Shell.Execute(line);
            return 0;
        }
    }
}
