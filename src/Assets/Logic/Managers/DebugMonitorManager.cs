/*
 * Acts as a watchdog that pushes the level, player, helicopter and diver managers out of stuck
 * states. GameManager calls Init once to cache those singletons and Update on each unpaused
 * gameplay frame, after all the other managers. Update brings out the helicopter while divers are
 * on board and the ladder is neither descending nor waiting. It reruns the level-cleared check
 * when no divers remain and the level number has not changed since the last frame. It sends out a
 * diver after ten seconds with divers left to rescue but none active or on board.
 */
using UnityEngine;
using InControl;

using Assets.Logic.Enums;
using Assets.Logic.InSceneSingletons;
using Assets.Logic.GameObjects;
using Assets.Logic.Utility;

using Assets.Logic.Managers;

namespace Assets.Logic.Managers
{
    public class DebugMonitorManager
    {
        private static DebugMonitorManager singleInstance;

        LevelManager oLevelManager;
        PlayerManager oPlayerManager;
        HelicopterManager oLadderManager;
        DiverManager oDiverManager;

        /// <summary>
        /// Level reported on the previous Update; equality with the current level means no level
        /// change has happened since then.
        /// </summary>
        int levelNumberLastFrame;

        /// <summary>
        /// Grows only while divers remain with none active or on board, and drops back to zero as
        /// soon as that stops being true.
        /// </summary>
        float timeWithoutDiverBeingSpawned;

        public DebugMonitorManager()
        {

        }

        static DebugMonitorManager()
        {

        }

        #region Init
        public void Init()
        {
            oLevelManager = LevelManager.SingleInstance;
            oPlayerManager = PlayerManager.SingleInstance;
            oLadderManager = HelicopterManager.SingleInstance;
            oDiverManager = DiverManager.SingleInstance;
        }
        #endregion Init

        #region Update
        public void Update()
        {
            int activeDivers = oDiverManager.ActiveDiversCount;
            int diversLeftToRescue = oLevelManager.DiversLeftToRescue;
            int diversOnBoard = oPlayerManager.DiversOnBoard;
            LadderStateType eLadderState = oLadderManager.LadderState;

            //lets pop up the ladder to pick off diver if we have a just in case.
            if ((diversOnBoard > 0) && (eLadderState != LadderStateType.Descend) && (eLadderState != LadderStateType.Waiting))
            {
                oLadderManager.BringOutHelicopter();
            }

            //force check on level transfer (in actuality it should already kick off for this.)
            if ((diversLeftToRescue < 1))
            {
                if (oLevelManager.GetCurrentPlayLevel() == levelNumberLastFrame)
                {
                    oLevelManager.CheckLevelCleared();
                }
            }

            levelNumberLastFrame = oLevelManager.GetCurrentPlayLevel();

            //Debug for missed spawn events
            bool happening = false;
            if ((diversLeftToRescue > 0) && (activeDivers < 1) && (diversOnBoard < 1))
            {
                //There are divers to spawn, nothing else is on the boards, and no one has spawned.
                happening = true;
            }

            if (happening == true)
            {
                timeWithoutDiverBeingSpawned += 1f * Time.deltaTime;
            }
            else
            {
                timeWithoutDiverBeingSpawned = 0f;
            }

            // The timer is not cleared here, so once it passes ten seconds SendOutDiver is called
            // every frame until a diver becomes active or is taken on board.
            if (timeWithoutDiverBeingSpawned > 10f)
            {
                oLevelManager.SendOutDiver();
            }
                
        }
        #endregion Update


        /// <summary>
        /// Created lazily on first access rather than taken from the scene.
        /// </summary>
        public static DebugMonitorManager SingleInstance
        {
            get
            {
                if (singleInstance == null)
                {
                    singleInstance = new DebugMonitorManager();
                }

                return singleInstance;
            }
        }

    }
}
