// The Unity player's part: boots the engine stand-in on the game's Resources and a data folder,
// adds the game's start, and reads commands from standard input, one a line (see README).
using System;
using System.IO;
using BrivaRix.NorteFen;
using SelbeRix.Ads;
using UnityStandIn;

string root = AppContext.BaseDirectory;
while (!File.Exists(Path.Combine(root, "BrivaRix.sln")))
{
    root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
}
string data = args.Length == 2 && args[0] == "--data" ? args[1] : Path.Combine(root, "Host", "data");
Directory.CreateDirectory(data);

CPServer.Start(Path.Combine(root, "stubs", "Services", "CPServer"));
Driver.Boot(new[] { Path.Combine(root, "BrivaRix", "Resources") }, data, typeof(GameLauncher));
Console.Write(Driver.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    string output = Driver.Run(line);
    Console.Write(output);
    if (output == "quit\n")
    {
        return;
    }
}
Driver.Quit();
