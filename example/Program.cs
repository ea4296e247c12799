// The start: plays the Android host's part and launches the app's MainLauncher activity.
using System;

class Program
{
    static void Main(string[] args)
    {
        Console.WriteLine("WELVONOR: the device stand-in is not joined yet.");
    }
}
