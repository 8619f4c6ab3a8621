// What RunTests share: an endless run started from the first scene by a player's taps, the host's swipe, and
// things put in the runner's way.
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    static class RunKit
    {
        /// <summary>
        /// Starts the host's first scene and goes on to the main menu; then, for a player who has passed the level
        /// that opens the endless mode (LevelOpenAction), taps the menu's start and the prewar screen's start and
        /// steps through the intro until the runner runs on the track (`prewar`: what the player does on the prewar screen
        /// before its start). With straightTrack the track builder lays
        /// only straight pieces after the first two (as while enemies run alongside: TrackBuilder.DoStraightTrackPiece,
        /// which the caller clears), and this returns once the runner is on the third without a power: flat ground
        /// without obstacles from there on.
        /// </summary>
        internal static GamePlayer StartEndlessRun(bool straightTrack = false, Action<PELRIMEXPrewarPropsMainUI> prewar = null)
        {
            Assert.NotNull(ServerFixture.Server);
            Program.RegisterScenes();
            Application.LoadLevel(Program.FirstScene);
            Assert.True(Frames(() => Application.loadedLevelName == Program.GameScene, 30f));
            Frames(() => false, 0.1f);
            WndCharacterSelectUI menu = WndCharacterSelectUIMgr.Instance.mWndCharacterSelectUI;
            Assert.True(menu.gameObject.activeInHierarchy);

            LevelOpenActionData endless = PELRIMEXLevelOpenActionDataMgr.Instance.GetOpenFuctionValue(eFuctionAction.eFuctionAction_Endless);
            GameProfile.SharedInstance.Player.mLevelDataMgr.UpdateLevelStats(endless.configData.openFuctionValue, false);
            Assert.True(UICamera.Tap(menu.mStartGameBtn));
            Engine.Step(Program.Dt);
            if (prewar != null) prewar(PELRIMEXPrewarPropsMgr.Instance.mPELRIMEXPrewarPropsMainUI);   // the player's taps on the prewar screen
            TrackBuilder.DoStraightTrackPiece = straightTrack;
            Assert.True(UICamera.Tap(PELRIMEXPrewarPropsMgr.Instance.mPELRIMEXPrewarPropsMainUI.mStartGameButton));

            GamePlayer player = GamePlayer.SharedInstance;
            GameController game = GameController.SharedInstance;
            Assert.True(Frames(() => !game.IsPaused && player.mIsMoveStartPiece, 10f));
            if (straightTrack)
            {
                // Past the first two pieces, and past any power the run began with (the player may own a prewar
                // sprint, which a start uses up).
                int second = player.OnTrackPiece.NextTrackPiece.PieceIndex;
                Assert.True(Frames(() => player.OnTrackPiece.PieceIndex > second && !game.IsPowerActive() && !player.HasInvincibility, 30f));
            }
            return player;
        }

        /// <summary>Steps frames until done() holds; false when `seconds` of game time pass first.</summary>
        internal static bool Frames(Func<bool> done, float seconds)
        {
            for (int left = (int)Math.Round(seconds / Program.Dt); !done(); left--)
            {
                if (left <= 0) return false;
                Engine.Step(Program.Dt);
            }
            return true;
        }

        /// <summary>
        /// The host's swipe: a finger down mid-screen moves a third of the screen height over four frames, then lifts;
        /// as on a phone the touch is also the mouse.
        /// </summary>
        internal static void Swipe(Vector2 direction)
        {
            Vector2 position = new Vector2(Screen.width / 2f, Screen.height / 2f);
            Vector2 delta = direction * (Screen.height / 12f);
            Finger(TouchPhase.Began, position, Vector2.zero, true);
            for (int i = 0; i < 4; i++)
            {
                position += delta;
                Finger(TouchPhase.Moved, position, delta, true);
            }
            Finger(TouchPhase.Ended, position, Vector2.zero, false);
            Input.SetTouches();
        }

        static void Finger(TouchPhase phase, Vector2 position, Vector2 delta, bool down)
        {
            Input.SetTouches(new Touch { fingerId = 0, position = position, deltaPosition = delta, deltaTime = Program.Dt, tapCount = 1, phase = phase });
            Input.SetMouse(new Vector3(position.x, position.y, 0f), down);
            Engine.Step(Program.Dt);
        }

        /// <summary>
        /// A copy of the run's prefab at `path` (as the host registers it), `ahead` in front of the runner on the
        /// ground of its lane, facing its way, raised by `up`.
        /// </summary>
        internal static GameObject PutAhead(string path, float ahead, float up = 0f)
        {
            Transform runner = GamePlayer.SharedInstance.transform;
            GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(path, typeof(GameObject)));
            go.transform.position = runner.position + runner.forward * ahead + Vector3.up * up;
            go.transform.rotation = runner.rotation;
            return go;
        }

        /// <summary>An obstacle of the track's kind `type` ahead of the runner, given its Obstacle as TrackPiece gives it.</summary>
        internal static GameObject ObstacleAhead(ObstacleTypeItem type, float ahead)
        {
            GameObject go = PutAhead("Prefabs/Temple/environments/machu/" + type, ahead);
            go.AddComponent<Obstacle>().obstacleTypeChoose = type;
            return go;
        }
    }
}
