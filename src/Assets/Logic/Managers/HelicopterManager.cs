/*
 * Moves the rescue ladder through a small state machine. BringOutHelicopter drops it from y 25 at
 * a random x until it waits at y 3. After that, PullDiverUp raises it with a waving diver, or
 * PullLadderUp raises it empty at double speed. Update, called each frame, acts only in the three
 * moving states, so Waiting and Inactive change only through outside calls. Reaching y 25 on the
 * way up hides the container and sets the state to Inactive. Init must find the scene objects
 * before Reset or any state change.
 */
using UnityEngine;
using System.Collections.Generic;


using Assets.Logic.Enums;
using Assets.Logic.GameObjects;
using Assets.Logic.Utility;
using Assets.Logic.InSceneSingletons;

namespace Assets.Logic.Managers
{
    public class HelicopterManager
    {
        #region Fields

        private static HelicopterManager singleInstance;
        private WorldQueryManager oWQM = WorldQueryManager.SingleInstance;
        private List<LadderObject> olLadders;
        private GameObject oLadderContainer;
        private Transform oLadderContainerTransform;
        /// <summary>
        /// Unrounded ladder position. The transform receives a truncated copy of it.
        /// </summary>
        private Vector2 v2Position;
        private Configuration oConfig;
        private Sprites oSprites;

        private LadderStateType eState;
        
        #endregion

        #region Properties

        public LadderStateType LadderState
        {
            get { return eState; }
        }

        #endregion
        #region Methods

        public void BringOutHelicopter()
        {
            SetNewState(LadderStateType.Descend);
        }
        public void PullDiverUp()
        {
            SetNewState(LadderStateType.Ascend);
        }

        /// <summary>
        /// Only Descend and Waiting can switch to the empty ascent; calls in any other state are
        /// ignored.
        /// </summary>
        public void PullLadderUp()
        {
           switch(eState)
           {
               case LadderStateType.Inactive:    return;
               case LadderStateType.Ascend:      return;
               case LadderStateType.AscendWithoutDiver: return;
           }

           SetNewState(LadderStateType.AscendWithoutDiver);

        }

        public void Init()
        {
            oConfig = Configuration.SingleInstance;
            oSprites = Sprites.SingleInstance;

            oLadderContainer = oWQM.GetGameObject("LadderContainer");

            // check if gameobject is null
            if (oLadderContainer == null) return;

            oLadderContainerTransform = oLadderContainer.GetComponent<Transform>();

            olLadders = oWQM.GetLadderObjects("LadderContainer");
        }
        public void Reset()
        {
            // Every ladder part goes back to sprite 0 before the container is hidden.
            for (int i = 0; i < olLadders.Count; i++)
            {
                olLadders[i].renderer.sprite = oSprites.LadderParts[0];
            }

           DeactivateLadder();
        }

        public void Update()
        {
            switch (eState)
            {
                case LadderStateType.Descend: StateDescending(); break;
                case LadderStateType.Ascend: StateAscending(); break;
                case LadderStateType.AscendWithoutDiver: StateAscendingWithoutDiver(); break;
            }
        }

        private void StateDescending()
        {
            v2Position.y -= oConfig.LadderSpeed * Time.deltaTime;
            UpdatePositionByPixels();

            // The position is drawn before this check, so the ladder can show one frame below 3
            // before it is clamped and starts waiting.
            if (v2Position.y > 3)
                return;

            v2Position.y = 3;
            SetNewState(LadderStateType.Waiting);
        }
        private void StateAscending()
        {
            v2Position.y += oConfig.LadderSpeed * Time.deltaTime;
            UpdatePositionByPixels();

            // frame grows by DiverWavingSpeed per second and wraps to 0 past about 2, so the top
            // part alternates between sprites 1 and 2.
            olLadders[0].frame += oConfig.DiverWavingSpeed * Time.deltaTime;
            if(olLadders[0].frame > 1.999f)
                {olLadders[0].frame = 0f;}

            olLadders[0].renderer.sprite = oSprites.LadderParts[1+(int)olLadders[0].frame];

            if (v2Position.y < 25)
                return;

            v2Position.y = 25;
            DeactivateLadder();
        }
        private void StateAscendingWithoutDiver()
        {
            // Uses twice LadderSpeed, so the empty ladder leaves faster than the one carrying a
            // diver.
            v2Position.y += oConfig.LadderSpeed*2f * Time.deltaTime;
            UpdatePositionByPixels();

            if (v2Position.y < 25)
                return;

            v2Position.y = 25;
            DeactivateLadder();
        }

        private void SetNewState(LadderStateType eNewState)
        {
            switch (eNewState)
            {
                case LadderStateType.Descend:
                    olLadders[0].renderer.sprite = oSprites.LadderParts[0];
                  
                    // Picks a random x from -120 to 120 and starts at y 25, the same height at
                    // which both ascents stop.
                    v2Position.x = UnityEngine.Random.Range(-120f, 120f);
                    v2Position.y = 25f;
                    oLadderContainer.SetActive(true);

                    UpdatePositionByPixels();
                    break;

                case LadderStateType.Ascend:
                    olLadders[0].renderer.sprite = oSprites.LadderParts[1];
                    break;

                case LadderStateType.AscendWithoutDiver:
                    olLadders[0].renderer.sprite = oSprites.LadderParts[0];
                    break;
            }

            // The state is stored after its setup. Waiting also passes through here and needs no
            // setup.
            eState = eNewState;
        }

        private void UpdatePositionByPixels()
        {
            Vector2 vForDisplay = v2Position;
            // Casting to int truncates toward zero, so positions snap to whole units; for example,
            // -3.7 becomes -3.
            vForDisplay.x = (int)vForDisplay.x;
            vForDisplay.y = (int)vForDisplay.y;
            oLadderContainerTransform.position = vForDisplay;
        }
        private void DeactivateLadder()
        {
 
            eState = LadderStateType.Inactive;
            oLadderContainer.SetActive(false);
        }


        #endregion



        public static HelicopterManager SingleInstance
        {
            get
            {
                if (singleInstance == null)
                    singleInstance = new HelicopterManager();

                return singleInstance;
            }
        }
    }
}
