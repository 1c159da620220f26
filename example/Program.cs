using System;
using UnityEngine;

static class Program
{
    static void Main()
    {
        EngineLoop.Tick(0.02f);
        Console.WriteLine("example: placeholder");
    }
}
