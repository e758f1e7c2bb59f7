/*
 * Runs the game's top-level state machine through the title, gameplay, won and lost screens, once
 * per frame in LateUpdate. Start collects the manager singletons and calls each Init while the
 * matching state root object is switched on, then switches it off again and enters the title
 * state. Each frame the current state's handler updates its managers. SetNewGameState switches the
 * root objects, resets managers and music, and only then records the new state. Gameplay ends in
 * the lost state when the player or enemy manager's Update returns false, and in the won state
 * when the level manager's returns true; both end screens lead back to the title.
 */
using UnityEngine;
using System.Collections.Generic;

using InControl;

using Assets.Logic.Enums;
using Assets.Logic.Managers;

namespace Assets.Logic.InSceneSingletons
{
    public class GameManager : MonoBehaviour
    {

        /// <summary>
        /// Root objects for each screen, switched on and off only by Start and SetNewGameState.
        /// </summary>
        public GameObject goStateTitle;
        public GameObject goStateGameplay;
        public GameObject goGameWon;
        public GameObject goGameLost;
        /// <summary>
        /// One object per score digit on the lost screen; DisplayScoreOnLostScreen fills them by
        /// index, so this list needs at least as many entries as the HUD's digit array.
        /// </summary>
        public List<GameObject> olLostEndingScoreDigits;

        TitleManager oTitleManager;
        EnemyManager oEnemyManager;
        PlayerManager oPlayerManager;
        ProjectileManager oProjectileManager;
        ParticleManager oParticleManager;
        DecorativeManager oDecorManager;
        DiverManager oDiverManager;
        LevelManager oLevelManager;
        HUDManager oHUDManager;
        AudioPlayer oAudioPlayer;
        /// <summary>
        /// Holds the HelicopterManager instance; it is initialised, reset and updated with the
        /// other gameplay managers.
        /// </summary>
        HelicopterManager oLadderManager;
        Sprites oSprites;
        DebugMonitorManager oDebugMonitorManager;

        /// <summary>
        /// Assigned only at the end of SetNewGameState, so the entry actions of a state always run
        /// before LateUpdate dispatches on it.
        /// </summary>
        GameStateType eGameState;

        /// <summary>
        /// Zeroed on entering the won or lost state; those screens ignore input until it reaches
        /// one second.
        /// </summary>
        float holdscreenTimer;

        bool MusicPlaying;
        /// <summary>
        /// Seconds of gameplay since the last M toggle; another toggle is accepted only once it
        /// reaches half a second.
        /// </summary>
        float MusicToggleTimer;

        /// <summary>
        /// While true, LateUpdate returns before GameStateGameplay, so no gameplay manager updates;
        /// entering the title clears it.
        /// </summary>
        bool GamePaused;
        float PauseToggleTimer;

        void Start()
        {
            oTitleManager = TitleManager.SingleInstance;
            oPlayerManager = PlayerManager.SingleInstance;
            oEnemyManager = EnemyManager.SingleInstance;
            oProjectileManager = ProjectileManager.SingleInstance;
            oParticleManager = ParticleManager.SingleInstance;
            oLevelManager = LevelManager.SingleInstance;
            oDecorManager = DecorativeManager.SingleInstance;
            oDiverManager = DiverManager.SingleInstance;
            oHUDManager = HUDManager.SingleInstance;
            oAudioPlayer = AudioPlayer.singleInstance;
            oLadderManager = HelicopterManager.SingleInstance;
            oSprites = Sprites.SingleInstance;
            oDebugMonitorManager = DebugMonitorManager.SingleInstance;

            // The title root is active only while the title manager initialises, and the gameplay
            // root only during the gameplay managers' Init calls; both end up inactive until a
            // state is entered.
            goStateTitle.SetActive(true);
            oTitleManager.Init();
            goStateTitle.SetActive(false);

            goStateGameplay.SetActive(true);
            oPlayerManager.Init();
            oEnemyManager.Init();
            oProjectileManager.Init();
            oParticleManager.Init();
            oDecorManager.Init();
            oDiverManager.Init();
            oLevelManager.Init();
            oHUDManager.Init();
            oLadderManager.Init();
            goStateGameplay.SetActive(false);

            oDebugMonitorManager.Init();

            // Entering the title activates its root, resets the title manager and stops music.
            SetNewGameState(GameStateType.Title);

            Application.targetFrameRate = 60;
            // Unity clamps Time.deltaTime to this value, so a 100 ms stall is seen by every timer
            // and movement below as about 16.7 ms.
            Time.maximumDeltaTime = 1f / 60f; //max time delta of a single frame running at 60hz
            QualitySettings.vSyncCount = 1;

            //Enable input.
            InputManager.Enabled = true;
        }

        void LateUpdate()
        {
            //Force planar resolution if something went wrong.
            if (Screen.fullScreen == true || Screen.height != 576)
            {
                // Checked every frame, so switching to fullscreen or resizing the window is undone
                // on the next frame.
                Screen.SetResolution(1024, 576, false);
            }

            switch (eGameState)
            {
                case GameStateType.Title:
                    {
                        GameStateTitle();

                        // Polled each frame; any other option leaves the state unchanged.
                        switch (oTitleManager.GetSelectedOption())
                        {
                            case MenuItemType.Start:
                                SetNewGameState(GameStateType.GamePlay);
                                break;
                            case MenuItemType.Quit:
                                QuitGame();
                                break;
                        }
                        break;
                    }
                case GameStateType.GamePlay:
                    {
                        HandleMusicToggle();
                        HandlePauseToggle();

                        // GetKey reacts while the key is held, and this test comes before the
                        // pause check, so Escape returns to the title even when paused.
                        if (Input.GetKey(KeyCode.Escape) == true)
                        {
                            SetNewGameState(GameStateType.Title);
                            // Leaves the switch so that no gameplay update runs on the frame the
                            // title is entered.
                            break;
                        }

                        if (GamePaused == true) { return; }

                        GameStateGameplay();

                        break;
                    }
                case GameStateType.WonGame:
                    {
                        GameStateGameWon();
                        break;
                    }
                case GameStateType.LostGame:
                    {
                        GameStateGameLost();
                        break;
                    }
            }
        }


        #region Game States
        void GameStateTitle()
        {
            oTitleManager.Update();
        }

        /// <summary>
        /// Player and enemy managers update first; if either returns false, the frame ends in the
        /// lost state before any other manager updates. A win switches state but lets the decor,
        /// HUD and debug monitor finish this frame.
        /// </summary>
        void GameStateGameplay()
        {
            if (oPlayerManager != null && oPlayerManager.Update() == false)
            {
                SetNewGameState(GameStateType.LostGame);
                return;
            }

            if (oEnemyManager != null && oEnemyManager.Update() == false)
            {
                SetNewGameState(GameStateType.LostGame);
                return;
            }

            if (oDiverManager != null )
            {
                oDiverManager.Update();
            }

            if (oProjectileManager != null)
            {
                oProjectileManager.Update();
            }

            if (oParticleManager != null)
            {
                oParticleManager.Update();
            }

            if (oLadderManager != null)
            {
                oLadderManager.Update();
            }

            if (oLevelManager != null)
            {
                if (oLevelManager.Update() == true)    //update the level checking logic and the spawn delays. Returns boolean if player won the level yet
                {
                    SetNewGameState(GameStateType.WonGame);
                }
            }

            if (oDecorManager != null)
            {
                oDecorManager.Update();
            }

            if (oHUDManager != null )
            {
                oHUDManager.Update();
            }

            // Called without a null check; its SingleInstance getter creates the instance on first
            // use, so Start always receives one.
            oDebugMonitorManager.Update();
        }

        /// <summary>
        /// GetKeyDown fires once per press, and the half-second timer caps toggling at two per
        /// second. At 60 fps that is 30 frames after each toggle.
        /// </summary>
        void HandleMusicToggle()
        {
            MusicToggleTimer += 1f * Time.deltaTime;

            if (MusicToggleTimer < 0.5f) { return; }

            if (Input.GetKeyDown(KeyCode.M))
            {
                if (MusicPlaying == true)
                {
                    oAudioPlayer.StopMusic();

                    MusicPlaying = false;
                    MusicToggleTimer = 0f;
                }
                else
                {
                    oAudioPlayer.PlayMusic(SoundType.Tune, 000.000f, 1f, true);

                    MusicPlaying = true;
                    MusicToggleTimer = 0f;
                }
            }
        }


        /// <summary>
        /// Same debounce as the music toggle; the HUD pause indicator is shown or hidden to match
        /// the flag.
        /// </summary>
        void HandlePauseToggle()
        {
            PauseToggleTimer += 1f * Time.deltaTime;

            if (PauseToggleTimer < 0.5f) { return; }

            if (Input.GetKeyDown(KeyCode.P))
            {
                if (GamePaused == true)
                {
                    GamePaused = false;
                    PauseToggleTimer = 0f;
                    oHUDManager.HidePauseIndicator();
                }
                else
                {
                    GamePaused = true;
                    PauseToggleTimer = 0f;
                    oHUDManager.ShowPauseIndicator();
                }
            }
        }

        /// <summary>
        /// The one-second hold stops an input that is still active from gameplay from skipping the
        /// screen at once.
        /// </summary>
        void GameStateGameWon()
        {
            holdscreenTimer += 1f * Time.deltaTime;

            if (holdscreenTimer < 1) { return; }
            if (RequestAction() == false) { return; }

            SetNewGameState(GameStateType.Title);
        }

        void GameStateGameLost()
        {
            holdscreenTimer += 1f * Time.deltaTime;

            if (holdscreenTimer < 1) { return; }
            if (RequestAction() == false) { return; }

            SetNewGameState(GameStateType.Title);
        }

        /// <summary>
        /// True when X, Space or Return went down this frame, or when the active InControl device's
        /// Action1 or Action3 reads true; those device buttons count while held, not only on the
        /// press.
        /// </summary>
        bool RequestAction()
        {
            if (Input.GetKeyDown(KeyCode.X) == true) { return true; }
            if (Input.GetKeyDown(KeyCode.Space) == true) { return true; }
            if (Input.GetKeyDown(KeyCode.Return) == true) { return true; }
            if (InputManager.ActiveDevice.Action1) { return true; }
            if (InputManager.ActiveDevice.Action3) { return true; }

            return false;
        }
        #endregion Game States


        #region Game State Changing
        /// <summary>
        /// Only the title state's handler requests GamePlay, and entering the title has already
        /// hidden the won and lost roots, so the gameplay case does not hide them again.
        /// </summary>
        void SetNewGameState( GameStateType eNewState )
        {
            switch (eNewState)
            {
                case GameStateType.Title:
                    {
                        goStateGameplay.SetActive(false);
                        goGameWon.SetActive(false);
                        goGameLost.SetActive(false);
                        goStateTitle.SetActive(true);

                        oTitleManager.Reset();

                        oAudioPlayer.StopMusic();
                        MusicPlaying = false;

                        // Every lost-screen digit object is switched back on each time the title
                        // is entered.
                        for (int i = 0; i < olLostEndingScoreDigits.Count; i++)
                        {
                            olLostEndingScoreDigits[i].SetActive(true);
                        }

                        // A game left with Escape while paused starts the next game unpaused, and
                        // the zeroed timer ignores P for the first half second of that game.
                        GamePaused = false;
                        PauseToggleTimer = 0f;

                        break;
                    }
                case GameStateType.GamePlay:
                    {
                        goStateTitle.SetActive(false);
                        goStateGameplay.SetActive(true);

                        //reset modules
                        oLevelManager.Reset();
                        oDecorManager.Reset();
                        oEnemyManager.Reset();
                        oDiverManager.Reset();
                        oPlayerManager.Reset();
                        oParticleManager.Reset();
                        oProjectileManager.Reset();
                        oHUDManager.Reset();
                        oLadderManager.Reset();

                        // Music starts on and MusicPlaying matches it, so the first M press stops
                        // it.
                        oAudioPlayer.PlayMusic(SoundType.Tune, 000.000f, 1f, true);
                        MusicPlaying = true;

                        break;
                    }
                case GameStateType.WonGame:
                    {
                        oAudioPlayer.PlayHighPrioritySound(SoundType.Gameplay_PlayerWon, 000.500f, 1f);

                        goStateGameplay.SetActive(false);
                        goGameWon.SetActive(true);
                        holdscreenTimer = 0f;

                        oAudioPlayer.StopMusic();
                        MusicPlaying = false;

                        break;
                    }
                case GameStateType.LostGame:
                    {
                        oAudioPlayer.PlayHighPrioritySound(SoundType.Gameplay_PlayerLost, 000.250f, 1f);

                        goStateGameplay.SetActive(false);
                        goGameLost.SetActive(true);
                        holdscreenTimer = 0f;

                        oAudioPlayer.StopMusic();
                        MusicPlaying = false;

                        // Runs after the lost root is active, so the digit objects it switches on
                        // are shown with the new sprites.
                        DisplayScoreOnLostScreen();
                        break;
                    }
            }

            // Recorded for every target state, including a title entered through Escape.
            eGameState = eNewState;
        }

        /// <summary>
        /// Each HUD digit ID indexes Sprites.ScoreDigits; for example, if the HUD returns {0, 1, 2,
        /// 5}, digit object 3 shows ScoreDigits[5].
        /// </summary>
        void DisplayScoreOnLostScreen()
        {
            int[] aiScore = oHUDManager.GetScoreDigitIDs();

            for (int i = 0; i < aiScore.Length; i++)
            {
                olLostEndingScoreDigits[i].GetComponent<SpriteRenderer>().sprite = oSprites.ScoreDigits[ aiScore[i] ];
                olLostEndingScoreDigits[i].SetActive(true);
            }
        }

        /// <summary>
        /// Application.Quit has no effect in the editor, so there the call is skipped and the game
        /// stays on the title.
        /// </summary>
        void QuitGame()
        {
            if( Application.isEditor == false )
            {
                Application.Quit(); 
            }
        }
        #endregion Game State Changing

    }
}
