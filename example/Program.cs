// The host: loads the Intro scene and runs the frames in real time, 60 a second, taking the
// player's commands from standard input between frames (see Player.Run); ends at the end of the
// input or on "quit". "frames N" and "seconds S" hold the next command back for that many frames.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        var lines = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                lines.Add(line);
            lines.Add(null);
        });
        reader.IsBackground = true;
        reader.Start();

        Scenes.Register();
        EngineHost.LoadScene("Intro");

        var clock = Stopwatch.StartNew();
        long frame = 0;
        int wait = 0;
        while (true)
        {
            string line;
            while (wait == 0 && lines.TryTake(out line))
            {
                if (line == null || line.Trim() == "quit")
                    return;
                wait = Player.FramesToWait(line);
                if (wait >= 0)
                    continue;
                wait = 0;
                string said = Player.Run(line);
                if (said != "")
                    EngineHost.Print(said);
            }
            EngineHost.Step();
            if (wait > 0)
                wait--;
            frame++;
            double ahead = frame * EngineHost.FrameTime * 1000 - clock.Elapsed.TotalMilliseconds;
            if (ahead > 0)
                Thread.Sleep((int)ahead);
        }
    }
}
