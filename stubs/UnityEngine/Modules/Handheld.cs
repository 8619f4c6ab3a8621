// Stand-in for the Unity engine: Handheld, phone features (vibration is only logged).
using System;

namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate() { Console.Error.WriteLine("Handheld.Vibrate"); }
    }
}
