// The host's part (stand-in for the Unity player): opens the first scene and runs the player loop at
// 30 frames a second, taking commands from standard input between frames. Its start arguments choose the first level and
// the platform (see PlayerScene.Start).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
    private const int FramesAfterCommand = 3;

    private static Stopwatch ms_Clock = Stopwatch.StartNew();
    private static double ms_NextFrame;

    public static int Main(string[] args)
    {
        PlayerLoop.Quiet = Array.IndexOf(args, "--quiet") >= 0;

        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        PlayerScene.Start(args);
        while (!PlayerLoop.QuitRequested)
        {
            string line;
            if (lines.TryTake(out line))
            {
                if (line.Trim() == "quit")
                {
                    break;
                }
                Console.Write(PlayerScene.Execute(line, RunFrames));
                RunFrames(FramesAfterCommand);
            }
            else if (lines.IsCompleted)
            {
                break;
            }
            else
            {
                Frame();
            }
        }
        PlayerLoop.Quit();
        return 0;
    }

    private static void RunFrames(int n)
    {
        for (int i = 0; i < n && !PlayerLoop.QuitRequested; i++)
        {
            Frame();
        }
    }

    /// <summary>One frame, then a wait until the next one is due in real time (replies from the servers take real time).</summary>
    private static void Frame()
    {
        PlayerLoop.Step();
        ms_NextFrame += PlayerLoop.DefaultDeltaTime * 1000.0;
        double wait = ms_NextFrame - ms_Clock.Elapsed.TotalMilliseconds;
        if (wait > 0)
        {
            Thread.Sleep((int)wait);
        }
        else
        {
            ms_NextFrame = ms_Clock.Elapsed.TotalMilliseconds;
        }
    }
}
