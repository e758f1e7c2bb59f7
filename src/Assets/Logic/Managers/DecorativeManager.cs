/*
 * Animates the background scenery of the gameplay scene: swaying plants, rising bubbles, the water
 * surface and the pieces thrown out when a shark explodes. Init finds the scene objects through
 * WorldQueryManager, Reset scatters the plants and returns every bubble and shark part to its
 * starting state for each new game, and Update advances them all each gameplay frame. Bubbles and
 * shark parts are pooled objects driven by an eState field; the SetNew…State methods apply entry
 * values such as velocity and colour, and the per-state handlers move the objects and choose the
 * next state. Positions are stored as floats but written to transforms truncated to whole units.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Assets.Logic.Enums;
using Assets.Logic.InSceneSingletons;
using Assets.Logic.GameObjects;
using Assets.Logic.Utility;

//Logic decribing the when and where of decorative elements, as well as their state.
namespace Assets.Logic.Managers
{
	public class DecorativeManager
    {
        private static DecorativeManager singleInstance;

        /// <summary>
        /// Fetched by the field initializer, that is, when SingleInstance first constructs this
        /// manager.
        /// </summary>
        WorldQueryManager oWQM = WorldQueryManager.SingleInstance;
        

        //decor objects
        public List<DecorativeObject> olPlants;
        
        /// <summary>
        /// Filled from the first RisingBubblesCount bubbles found in the scene; the null check
        /// keeps a second Init from rebuilding the list.
        /// </summary>
        public List<DecorativeObject> olRisingBubbles;
        
        public List<DecorativeObject> olMotionBubbles;

        /// <summary>
        /// Pool of shark pieces; a piece whose eState is Inactive is free for reuse.
        /// </summary>
        public List<SharkpartObject> olSharkParts;

        /// <summary>
        /// Maps the plant frame counter 0 to 3 onto sprite indices 0, 1, 2, 1, so the plant sways
        /// out and back.
        /// </summary>
        int[] AnimPlantWave = new int[4] { 0, 1, 2, 1 };

        SpriteRenderer oSurfaceRenderer;

        Configuration oConfig;

        Sprites oSprites;
        
        /// <summary>
        /// Float frame counter for the water surface, kept below 4 and truncated to index
        /// WaterSurface.
        /// </summary>
        float surfaceFrame;

        /// <summary>
        /// Set to 1 on Reset and raised by 10 per second in Update; once it passes 10 it drops to
        /// 5, so after the first second it cycles between 5 and 10 every half second.
        /// </summary>
        float underwaterCurrentForce;       


        public DecorativeManager()
        {

        }

        static DecorativeManager()
        {
        }

        #region Initiation
        /// <summary>
        /// Takes the first free piece as the main chunk with SharkParts[0], then adds 3 or 4 more
        /// pieces, because the integer Random.Range excludes its maximum. Each extra piece gets a
        /// random sprite. If the pool runs out partway, the explosion is simply smaller; with no
        /// free piece at all, nothing happens.
        /// </summary>
        public void CreateSharkpartExplosion( Vector2 v2Position )
        {
            int index = GetIndexOfInactiveSharkPart();

            if (index < 0) { return; }

            olSharkParts[index].v2Position.x = v2Position.x;
            olSharkParts[index].v2Position.y = v2Position.y;
            olSharkParts[index].renderer.sprite = oSprites.SharkParts[0];

            SetNewSharkpartState(olSharkParts[index], SharkpartStateType.Explode);

            //now add some more stuff
            int iSmallPieces = UnityEngine.Random.Range(3, 5);

            for (int i = 0; i < iSmallPieces; i++)
            {
                index = GetIndexOfInactiveSharkPart();

                if (index < 0) { break; }

                olSharkParts[index].v2Position.x = v2Position.x;
                olSharkParts[index].v2Position.y = v2Position.y;
                // Integer Range(1, 4) yields 1, 2 or 3, so SharkParts must hold at least four
                // sprites.
                olSharkParts[index].renderer.sprite = oSprites.SharkParts[UnityEngine.Random.Range(1, 4)];

                SetNewSharkpartState(olSharkParts[index], SharkpartStateType.Explode);
            }
        }

        /// <summary>
        /// Must run before Reset or Update, which rely on the lists and renderer cached here.
        /// Plants stay hidden until Reset places them.
        /// </summary>
        public void Init()
        {
            //Load singletons
            oConfig = Configuration.SingleInstance;
            oSprites = Sprites.SingleInstance;

            //surface
            GameObject goSurface = oWQM.GetGameObject("watersurface");
            oSurfaceRenderer = goSurface.GetComponent<SpriteRenderer>();

            //Plants
            olPlants = oWQM.GetDecorativeObjectsList("PlantsContainer");

            for (int i = 0; i < olPlants.Count; i++)
            {
                olPlants[i].gameObject.SetActive(false);
            }

            //Bubbles 
            if (olRisingBubbles == null)
            {
                //get them from the scene, only need them added once though.
                List<DecorativeObject> olBubblesFound = oWQM.GetDecorativeObjectsList("BubblesContainer");

                for (int i = 0; i < olBubblesFound.Count; i++)
                {
                    olBubblesFound[i].gameObject.SetActive(false);
                }

                //and add them
                olRisingBubbles = new List<DecorativeObject>();

                // The same index i is used in both lists, so the scene must hold at least
                // RisingBubblesCount bubbles.
                for (int i = 0; i < oConfig.RisingBubblesCount; i++)
                {
                    olRisingBubbles.Add(olBubblesFound[i]);
                    olRisingBubbles[i].gameObject.SetActive(false);
                }
            }

            //Shark parts
            olSharkParts = oWQM.GetSharkPartObjects("SharkParts");
        }

        public void Reset()
        {
            //Reset Plant locations
            for (int i = 0; i < olPlants.Count; i++)
            {
                // Moving every plant far away first keeps their old positions out of
                // TooCloseToOtherPlant. Each new spot is then compared only with plants already
                // placed in this pass.
                olPlants[i].v2Position.x = 99999;
            }

            int iSafety;
            float xpos;
            for (int i = 0; i < olPlants.Count; i++)
            {
                iSafety = 0;

                xpos = UnityEngine.Random.Range(-121f, 121f);
                // Rerolls up to 1000 times to keep plants at least 10 units apart within -121 to
                // 121; after that the last roll is used even if it is too close.
                while ( (TooCloseToOtherPlant(xpos, 10f) == true) && (iSafety < 1000) )
                {
                    xpos = UnityEngine.Random.Range(-121f, 121f);
                    iSafety++;
                }

                olPlants[i].v2Position.x = xpos;
                olPlants[i].v2Position.y = -41.00f;

                olPlants[i].transform.position = olPlants[i].v2Position;
                // Integer Range(0, 2) starts each plant on frame 0 or 1.
                olPlants[i].frame = UnityEngine.Random.Range(0, 2);

                switch (olPlants[i].eType)
                {
                    case DecorationType.Plant2:
                        {
                            olPlants[i].renderer.sprite = oSprites.DecorPlant2[(int)olPlants[i].frame];
                            break;
                        }

                    case DecorationType.Plant1:
                        {
                            olPlants[i].renderer.sprite = oSprites.DecorPlant1[(int)olPlants[i].frame];
                            break;
                        }
                }

                olPlants[i].gameObject.SetActive(true);
            }

            //disable the shark parts
            for (int i = 0; i < olSharkParts.Count; i++)
            {
                olSharkParts[i].gameObject.SetActive(false);
            }

            //Reset Bubble
            for (int i = 0; i < olRisingBubbles.Count; i++)
            {
                olRisingBubbles[i].renderer.sprite = oSprites.RisingBubbles[0];
                olRisingBubbles[i].eType = DecorationType.RisingBubble;

                // Entering WaitingToForm hides the bubble, restores full opacity and sets its wait
                // timer.
                SetNewRisingBubbleState(olRisingBubbles[i], DecorationStateType.WaitingToForm);
            }

            //Surface
            surfaceFrame = 0f;
            oSurfaceRenderer.sprite = oSprites.WaterSurface[0];

            //underwater current
            underwaterCurrentForce = 1f;
        }
        #endregion Initiation

        #region Update
        public void Update()
        {
            UpdatePlants();

            UpdateSharkParts();

            UpdateRisingBubbles();

            UpdateSurfaceAnimation();

            underwaterCurrentForce += 10f * Time.deltaTime;

            if (underwaterCurrentForce > 10f)
            {
                underwaterCurrentForce = 5f;
            }
        }

        /// <summary>
        /// The frame advances by WaterSurfaceAnimSpeed frames per second and wraps to 0 once past
        /// 3.999, so only indices 0 to 3 are used. For example, a speed of 8 gives a full cycle
        /// every half second.
        /// </summary>
        void UpdateSurfaceAnimation()
        {
            surfaceFrame += oConfig.WaterSurfaceAnimSpeed * Time.deltaTime;

            if (surfaceFrame > 3.999f) { surfaceFrame = 0f; }

            oSurfaceRenderer.sprite = oSprites.WaterSurface[(int)surfaceFrame];
        }
		       
		void UpdatePlants()
        {
            for (int i = 0; i < olPlants.Count; i++)
            {
                UpdatePlantAnimation(olPlants[i]);
            }
        }

        /// <summary>
        /// Only pieces that are exploding or fading are advanced; inactive ones are skipped.
        /// </summary>
        void UpdateSharkParts()
        {
            for (int i = 0; i < olSharkParts.Count; i++)
            {
                switch (olSharkParts[i].eState)
                {
                    case SharkpartStateType.Explode:
                        {
                            SharkpartStateExploding(olSharkParts[i]);
                            break;
                        }
                    case SharkpartStateType.FadeAway:
                        {
                            SharkpartStateFadingAway(olSharkParts[i]);
                            break;
                        }
                }
            }
        }
        #endregion Update

        #region Bubble State Handling
        void UpdateRisingBubbles()
        {
            for (int i = 0; i < olRisingBubbles.Count; i++)
            {
                switch (olRisingBubbles[i].eState)
                {
                    case DecorationStateType.WaitingToForm:
                        {
                            RisingBubbleStateWaiting(olRisingBubbles[i]);
                            break;
                        }
                    case DecorationStateType.Forming:
                        {
                            RisingBubbleStateForming(olRisingBubbles[i]);
                            break;
                        }
                    case DecorationStateType.Rising:
                        {
                            RisingBubbleStateRising(olRisingBubbles[i]);
                            break;
                        }
                    case DecorationStateType.Fading:
                        {
                            RisingBubbleFading(olRisingBubbles[i]);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// The timer starts at 10 or 20 (set by SetNewRisingBubbleState) rather than 0. With an
        /// appear delay of 25, the bubble waits 15 or 5 seconds; with a delay of 10 or less, it
        /// forms on the next frame.
        /// </summary>
        void RisingBubbleStateWaiting(DecorativeObject oRisingBubble)
        {
            oRisingBubble.stateTimer += 1f * Time.deltaTime;
            if (oRisingBubble.stateTimer < oConfig.RisingBubbleAppearDelay) { return; }

            SetNewRisingBubbleState(oRisingBubble, DecorationStateType.Forming);
        }

        /// <summary>
        /// Rises at the slow forming speed from its start height of -49 until it reaches -45, where
        /// Rising multiplies its speed by 32.
        /// </summary>
        void RisingBubbleStateForming(DecorativeObject oRisingBubble)
        {
            oRisingBubble.v2Position.y += oRisingBubble.v2Velocity.y * Time.deltaTime;
            UpdatePositionByPixels(oRisingBubble.transform, oRisingBubble.v2Position);

            if (oRisingBubble.v2Position.y < (-50f + 5f)) { return; }

            SetNewRisingBubbleState(oRisingBubble, DecorationStateType.Rising);
        }

        void RisingBubbleStateRising(DecorativeObject oRisingBubble)
        {
            oRisingBubble.v2Position.y += oRisingBubble.v2Velocity.y * Time.deltaTime;
            UpdatePositionByPixels(oRisingBubble.transform, oRisingBubble.v2Position);

            // A bubble reaching height 42 stops moving and starts to fade.
            if (oRisingBubble.v2Position.y < 42f) { return; }

            SetNewRisingBubbleState(oRisingBubble, DecorationStateType.Fading);
        }

        /// <summary>
        /// Alpha falls by 1 per second, so the fade takes about a second. When alpha reaches zero
        /// the renderer is not updated; WaitingToForm hides the bubble and restores alpha to 1.
        /// </summary>
        void RisingBubbleFading(DecorativeObject oRisingBubble)
        {
            oRisingBubble.color.a -= 1f * Time.deltaTime;

            if (oRisingBubble.color.a <= 0f)
            {
                SetNewRisingBubbleState(oRisingBubble, DecorationStateType.WaitingToForm);
                return;
            }

            oRisingBubble.renderer.color = oRisingBubble.color;
        }

        /// <summary>
        /// Moves the piece by its velocity and removes it once it passes 134 units left or right. A
        /// piece that falls below height -15 fades out instead of being removed at once.
        /// </summary>
        void SharkpartStateExploding(SharkpartObject oSharkPart)
        {
            oSharkPart.v2Position.x += oSharkPart.v2Velocity.x * Time.deltaTime;
            oSharkPart.v2Position.y += oSharkPart.v2Velocity.y * Time.deltaTime;
            UpdatePositionByPixels(oSharkPart.transform, oSharkPart.v2Position);

            if (oSharkPart.v2Position.x < (0 - 134)) { DeactivateSharkPart(oSharkPart); return; }
            if (oSharkPart.v2Position.x > (0 + 134)) { DeactivateSharkPart(oSharkPart); return; }

            if (oSharkPart.v2Position.y < -15f)
            {
                SetNewSharkpartState(oSharkPart, SharkpartStateType.FadeAway);
                return;
            }

            //apply gravity
            oSharkPart.v2Velocity.y -= 8f * Time.deltaTime;
            // Gravity adds 8 units per second of downward speed, capped at 32 units per second.
            if (oSharkPart.v2Velocity.y < -(16f * 2)) { oSharkPart.v2Velocity.y = -(16f * 2); }

            //let it drift away.. doesnt matter much now that we have gravity.

            if (oSharkPart.v2Velocity.x > 1f)
            {
                // Horizontal speed eases toward ±1 at 1 unit per second and is clamped there. A
                // piece that started with a speed between -1 and 1 keeps it unchanged.
                oSharkPart.v2Velocity.x -= 1f * Time.deltaTime;
                if (oSharkPart.v2Velocity.x < 1f) { oSharkPart.v2Velocity.x = 1f; }
            }
            else if (oSharkPart.v2Velocity.x < -1f)
            {
                oSharkPart.v2Velocity.x += 1f * Time.deltaTime;
                if (oSharkPart.v2Velocity.x > -1f) { oSharkPart.v2Velocity.x = -1f; }
            }
        }

        /// <summary>
        /// Keeps moving while alpha drops by 2 per second, so a piece fades out in about half a
        /// second and is then deactivated.
        /// </summary>
        void SharkpartStateFadingAway(SharkpartObject oSharkPart)
        {
            oSharkPart.v2Position.x += oSharkPart.v2Velocity.x * Time.deltaTime;
            oSharkPart.v2Position.y += oSharkPart.v2Velocity.y * Time.deltaTime;
            UpdatePositionByPixels(oSharkPart.transform, oSharkPart.v2Position);

            oSharkPart.oColor.a -= 2.0f * Time.deltaTime;

            if (oSharkPart.oColor.a < 0f)
            {
                DeactivateSharkPart(oSharkPart);
                return;
            }

            oSharkPart.renderer.color = oSharkPart.oColor;
        }

        #endregion Bubble State Handling

		#region InActive Management
        /// <summary>
        /// Linear scan that returns the first inactive index, or -1 when every piece is in use.
        /// </summary>
        int GetIndexOfInactiveSharkPart()
        {
            int index = -1;

            for (int i = 0; i < olSharkParts.Count; i++)
            {
                if (olSharkParts[i].eState == SharkpartStateType.Inactive)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        void DeactivateSharkPart(SharkpartObject oSharkPart)
        {
            oSharkPart.eState = SharkpartStateType.Inactive;
            oSharkPart.gameObject.SetActive(false);
        }

        void DeactivateRisingBubble(DecorativeObject oRisingBubble)
        {
            oRisingBubble.eState = DecorationStateType.Inactive;
            oRisingBubble.gameObject.SetActive(false);
        }
        #endregion InActive Management

        #region Misc
        /// <summary>
        /// Compares the absolute x distance with every plant. Plants still parked at 99999 never
        /// count as close, including the plant that is being placed.
        /// </summary>
        bool TooCloseToOtherPlant( float xpos, float minDist )
        {
            float distance = 0f;

            for (int i = 0; i < olPlants.Count; i++)
            {
                distance = olPlants[i].v2Position.x - xpos;

                if (distance < 0) { distance = -distance; }

                if (distance < minDist) { return true; }
            }

            return false;
        }

        /// <summary>
        /// Integer Range(1, 100) yields 1 to 99, so the frame advances on about 10 frames in 99.
        /// When it does, it adds either 0 or 64 × deltaTime (about 1.07 at 60 fps). When the
        /// counter reaches 4 it is wrapped back by 4, for example 3.5 + 1.07 = 4.57 becomes 0.57,
        /// which shows frame 0.
        /// </summary>
        void UpdatePlantAnimation(DecorativeObject oPlant)
        {
            //Do nothing for 9 frames 
            if( UnityEngine.Random.Range(1, 100) > 10) { return; }

            //hes going to move
            oPlant.frame += UnityEngine.Random.Range(0, 2) * 64f * Time.deltaTime;

            if (oPlant.frame >= AnimPlantWave.Length)
            {
                oPlant.frame -= AnimPlantWave.Length;

                if (oPlant.frame > AnimPlantWave.Length)
                {
                    oPlant.frame = 0f;
                }
            }

            switch (oPlant.eType)
            {
                case DecorationType.Plant1:
                    {
                        UpdatePlantImage(oPlant);
                        break;
                    }
                case DecorationType.Plant2:
                    {
                        UpdatePlantImage(oPlant);
                        break;
                    }
            } 
        }

        /// <summary>
        /// The truncated frame goes through AnimPlantWave, so each plant sprite array needs indices
        /// 0 to 2.
        /// </summary>
        void UpdatePlantImage(DecorativeObject oPlant)
        {
            switch (oPlant.eType)
            {
                case DecorationType.Plant1:
                    {
                        oPlant.renderer.sprite = oSprites.DecorPlant1[AnimPlantWave[(int)oPlant.frame]];
                        break;
                    }
                case DecorationType.Plant2:
                    {
                        oPlant.renderer.sprite = oSprites.DecorPlant2[AnimPlantWave[(int)oPlant.frame]];
                        break;
                    }
            }
        }
        #endregion Misc

        #region State Setters
        /// <summary>
        /// Only Explode has entry actions: a random velocity with x in -64 to 64 and y in -32 to
        /// 16, full opaque white, and activation. Every other state only records eState.
        /// </summary>
        void SetNewSharkpartState(SharkpartObject oSharkPart, SharkpartStateType eNewState)
        {
            switch (eNewState)
            {
                case SharkpartStateType.Explode:
                    {
                        oSharkPart.v2Velocity.x = UnityEngine.Random.Range(-32f, 32f) * 2f;
                        oSharkPart.v2Velocity.y = UnityEngine.Random.Range(-16f,  8f) * 2f;
                        oSharkPart.gameObject.SetActive(true);

                        oSharkPart.oColor.r = 1f;
                        oSharkPart.oColor.g = 1f;
                        oSharkPart.oColor.b = 1f;
                        oSharkPart.oColor.a = 1f;
                        oSharkPart.renderer.color = oSharkPart.oColor;

                        break;
                    }
            }

            oSharkPart.eState = eNewState;
        }


        void SetNewRisingBubbleState(DecorativeObject oRisingBubble, DecorationStateType eNewState)
        {
            switch (eNewState)
            {
                case DecorationStateType.WaitingToForm:
                    {
                        // Integer Range(1, 3) gives 1 or 2, so the timer starts at 10 or 20
                        // seconds.
                        oRisingBubble.stateTimer = UnityEngine.Random.Range(1, 3) * 10;

                        oRisingBubble.color.r = 1f;
                        oRisingBubble.color.g = 1f;
                        oRisingBubble.color.b = 1f;
                        oRisingBubble.color.a = 1f;
                        oRisingBubble.renderer.color = oRisingBubble.color;
                        
                        oRisingBubble.frame = 0f;

                        oRisingBubble.gameObject.SetActive(false);

                        break;
                    }

                case DecorationStateType.Forming:
                    {
                        oRisingBubble.transform.position = oRisingBubble.v2Position;
                        // Picks a random x from -120 to 120 and starts at height -49, just under
                        // the -45 threshold that ends Forming.
                        oRisingBubble.v2Position.x = UnityEngine.Random.Range(-120f, 120f);
                        oRisingBubble.v2Position.y = -49.0f;

                        // Speed is between RisingBubbleMoveSpeed and twice that, divided by 4; for
                        // example, a move speed of 16 gives 4 to 8 units per second while forming
                        // and 128 to 256 once Rising multiplies it by 32.
                        oRisingBubble.v2Velocity.y = UnityEngine.Random.Range(oConfig.RisingBubbleMoveSpeed, oConfig.RisingBubbleMoveSpeed * 2f) / 4f;

                        UpdatePositionByPixels(oRisingBubble.transform, oRisingBubble.v2Position);

                        oRisingBubble.gameObject.SetActive(true);

                        break;
                    }

                case DecorationStateType.Rising:
                    {
                        //We dont want to slow down this bubble by our sprite frame tick rate.
                        oRisingBubble.v2Velocity.y = oRisingBubble.v2Velocity.y * 32f;
                        break;
                    }

                case DecorationStateType.Fading:
                    {
                        break;
                    }
            }

            oRisingBubble.eState = eNewState;
        }
        #endregion State Setters

        /// <summary>
        /// Truncates toward zero, so (-3.7, 12.9) is placed at (-3, 12). The caller's stored float
        /// position keeps its fraction, so slow movement still adds up over frames.
        /// </summary>
        void UpdatePositionByPixels( Transform oTransform, Vector2 v2Position )
        {
            Vector2 v2NewPosition = v2Position;
            v2NewPosition.x = (int)v2NewPosition.x;
            v2NewPosition.y = (int)v2NewPosition.y;

            oTransform.position = v2NewPosition;
        }

        
        /// <summary>
        /// Created lazily on first access rather than taken from the scene.
        /// </summary>
        public static DecorativeManager SingleInstance
        {
            get
            {
                if (singleInstance == null)
                {
                    singleInstance = new DecorativeManager();
                }

                return singleInstance;
            }
        }
    }
}
