using System.Reflection;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>What the tests share: the host's "TheGame", and a restart of the profile.</summary>
    static class PlayKit
    {
        /// <summary>Loads "TheGame" with the host's builders, as Loading does once the preload is done.</summary>
        internal static void LoadTheGame()
        {
            Program.RegisterScenes();
            Application.LoadLevel(Program.GameScene);
            Engine.Step(Program.Dt);
            Engine.Step(Program.Dt);
        }

        /// <summary>
        /// Forgets the loaded profile, so that the next GameProfile.SharedInstance reads the save of this test's data
        /// folder as a new start does. GameProfile offers no reset: its private static "sharedInstance" is cleared by
        /// reflection.
        /// </summary>
        internal static void ForgetProfile()
        {
            typeof(GameProfile).GetField("sharedInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }
}
