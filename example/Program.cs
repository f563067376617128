// The start: builds the level, then runs one typed command a line until the input ends.
using System;

var level = new Level();
Console.WriteLine(level.Status());
for (string line; (line = Console.ReadLine()) != null;)
{
    level.Run(line);
}
