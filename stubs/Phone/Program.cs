// Stands in for the phone: runs the app and reads touch commands, one a line, from a script file
// given as the argument, or else from standard input; prints the screen after each command.
//   dotnet run --project stubs/Phone -- [--tablet] [--push notification|avis] [--verbose]
//       [--version X] [--data DIR] [--settings FILE] [--timeout SECONDS] [SCRIPT]
using System;
using System.IO;
using Phone;

PhoneHost host;
try { host = PhoneHost.Start(args); }
catch (ArgumentException e) { Console.Error.WriteLine(e.Message); return 2; }
Console.WriteLine(host.StartScreen);
var input = host.Options.Script != null ? new StreamReader(host.Options.Script) : Console.In;
string line;
while (!host.Ended && (line = input.ReadLine()) != null)
{
    if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
    Console.WriteLine("> " + line);
    Console.WriteLine(host.Run(line));
}
host.Dispose();
return 0;
