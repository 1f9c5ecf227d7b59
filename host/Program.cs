// The start: opens the Start scene and plays the game from commands typed one a line.
using System;
using System.Globalization;

public static class Program
{
    public static void Main()
    {
        // Passes the PLAYERPREFS_PATH environment variable's value, which is null when the
        // variable is not set.
        Driver game = new Driver(Environment.GetEnvironmentVariable("PLAYERPREFS_PATH"));
        game.Load("Start");
        string line;
        // Reads until input ends, where ReadLine gives null, so a piped file of commands stops at
        // its end as well as at quit.
        while ((line = Console.ReadLine()) != null)
        {
            // Null separators split on any white space and empty entries are dropped, so "  wait
            // 2 " gives ["wait", "2"] and a blank line gives an empty array.
            string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
            {
                continue;
            }
            if (w[0] == "quit")
            {
                break;
            }
            // A failing command prints its exception type and message, and the loop goes on to the
            // next line.
            try
            {
                Run(game, w);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
            }
        }
    }

    static void Run(Driver game, string[] w)
    {
        // Parsed with the invariant culture so "0.5" reads the same on any locale; text that is no
        // number throws, and Main catches it.
        Func<int, float> num = i => float.Parse(w[i], CultureInfo.InvariantCulture);
        // Keys on the word and the argument count, so "swipe 10 -20 0.3" gives "swipe/3"; a known
        // word with the wrong count falls to default.
        switch (w[0] + "/" + (w.Length - 1))
        {
            case "click/1":
                if (!game.Click(w[1]))
                {
                    Console.WriteLine("no active object named " + w[1]);
                }
                break;
            case "wait/1": game.Wait(num(1)); break;
            case "frames/1": game.Frames((int)num(1)); break;
            case "swipe/3": game.Swipe(num(1), num(2), num(3)); break;
            case "goal/0": game.Goal(); break;
            case "fail/1": game.Fail((int)num(1)); break;
            case "floor/0": game.Floor(); break;
            case "hit/1": game.Hit(w[1]); break;
            case "load/1": game.Load(w[1]); break;
            case "show/0": Console.WriteLine(game.Show()); break;
            default:
                Console.WriteLine("unknown command: " + string.Join(" ", w)
                    + " (click NAME, wait SECONDS, frames N, swipe DX DY SECONDS, goal, fail SIDE, floor, hit NAME, load SCENE, show, quit)");
                break;
        }
    }
}
