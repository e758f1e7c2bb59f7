/*
 * Runs the in-game HUD: an air bar, a six-digit score, diver and reserve-sub indicators, a
 * first-level hint and a pause marker. Init looks up the scene objects through WorldQueryManager
 * and ends by calling Reset, so Init must run before any other member is used. Gameplay code
 * changes values through the public methods, and most of them redraw their indicators at once.
 * Update, called each frame, drives the timed effects: the low-air blink, the score rolling up
 * toward its real value and the flashing hint. AddScore also plays a sound and grants reserve subs
 * at fixed score thresholds.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using Assets.Logic.InSceneSingletons;
using Assets.Logic.Utility;

using SoundType = Assets.Logic.InSceneSingletons.SoundType;

namespace Assets.Logic.Managers
{
    public class HUDManager
    {
        #region Fields

        /// <summary>
        /// Created on first access of SingleInstance and shared by every caller after that.
        /// </summary>
        private static HUDManager singleInstance;
        //we need few instances so to make them more accesible write them this way.
        private WorldQueryManager oWQM;
        private Sprites          oSprites;
        private AudioPlayer      oAudioPlayer;
        private LevelManager     oLevelManager;

        //hud elements
        private List<GameObject>         olDiverIndicators;
        private List<GameObject>         olScoreDigits;
        /// <summary>
        /// Holds the SpriteRenderer of each score digit in the same order as olScoreDigits, and its
        /// count sets how many digits both score loops write.
        /// </summary>
        private List<SpriteRenderer>     olDigitRenderers;
        private List<GameObject>         olReserveSubIndicators;
        private Transform                oFullAirTransform;
        private SpriteRenderer           oRenderer;
        private GameObject               goHintRescueAllDivers;
        private SpriteRenderer           oHintRescueAllDiversRenderer;
        private GameObject               goPausedIndicator;
   
        private int      airSupply;
        /// <summary>
        /// Position of the air bar. Reset sets y to -65, and UpdateAirSupplyDisplay recomputes x
        /// from airSupply.
        /// </summary>
        private Vector2  v2Position;
        private Vector2  v2Scale;
        private Color    oColor;
        private float    blinkTimer;
        /// <summary>
        /// Flips on each blink tick. It decides whether the next tick may restore the green
        /// channel.
        /// </summary>
        private bool     blinkShowingNormalColor;

        private int DiversRemaining;
        private int Score;
        /// <summary>
        /// The score currently drawn. It climbs toward Score by 25 per frame and stops at the first
        /// step at or above Score, so adding 110 to 0 ends showing 125.
        /// </summary>
        public  int DisplayedScore;
        private int ReserveSubs;

        private float   hintTimer;
        private int     hintFlashCounter;
        private bool    hintDisplayed;
        private Color   HintColorBlack;
        private Color   HintColorWhite;

        #endregion

        public void ShowPauseIndicator()
        {
            goPausedIndicator.SetActive(true);
        }
        public void HidePauseIndicator()
        {
            goPausedIndicator.SetActive(false);
        }

        #region Properties

        public int NumberOfReserveSubs
        {
            get { return ReserveSubs; }
        }

        #endregion

        public void UseReserveSub()
        {
            ReserveSubs--;
            UpdateReservedSubsDisplay();
        }
        public void SetReserveSubs(int amount)
        {     
            ReserveSubs = amount;
            UpdateReservedSubsDisplay();
        }

        /// <summary>
        /// Splits DisplayedScore, zero-padded to six characters, into one value per digit, most
        /// significant first. For example, 1234 gives 0,0,1,2,3,4.
        /// </summary>
        public int[] GetScoreDigitIDs()
        {
            string szScoreValue;
            int[] scorePattern = new int[6];

            szScoreValue = DisplayedScore.ToString("000000");

            for (int i = 0; i < olDigitRenderers.Count; i++)
            {
                int digit = Convert.ToInt32(szScoreValue.Substring(i, 1));

                scorePattern[i] = digit;
            }

            return scorePattern;
        }

        /// <summary>
        /// A reserve sub is granted when this call takes Score from below to at or above 100000,
        /// 250000 or 500000. Each branch returns, so one call grants at most one sub; going from
        /// 90000 to 260000 grants a single sub.
        /// </summary>
        public void AddScore(int amount)
        {
            int oldScore = Score;
            Score += amount;


            //see if a new reserve sub has been earned
            //CONFIGURATION
            if (oldScore < 100000 && Score >= 100000)
            {
                EarnReserveSub();
                return;
            }
            if (oldScore < 250000 && Score >= 250000)
            {
                EarnReserveSub();
                return;
            }
            if (oldScore < 500000 && Score >= 500000)
            {
                EarnReserveSub();
                return;
            }
        }
        /// <summary>
        /// Shared by every threshold branch of AddScore: it plays the reward sound, counts the sub
        /// and shows one more indicator.
        /// </summary>
        private void EarnReserveSub()
        {
            oAudioPlayer.PlayHighPrioritySound(SoundType.Gameplay_EarnedExtraSub);
            ReserveSubs++;
            UpdateReservedSubsDisplay();
        }

        public void SetDiversRemaining(int amount)
        {
            DiversRemaining = amount;
            UpdateDiversRemainingDisplay();
        }

        public void RefillAllAir()
        {
            airSupply = 100;
            UpdateAirSupplyDisplay();
        }
        public  int  AirSupply
        {
            get { return airSupply;}
        }


        public void AddAir(int amount)
        {
            airSupply += amount;

            // Any total above 99 is stored as 100, so the bar is never wider than 100 units.
            if (airSupply > 99)
                airSupply = 100;

            UpdateAirSupplyDisplay();
        }
        public void RemoveAir(int amount)
        {
            int before = airSupply;

            airSupply -= amount;

            // Negative results are clamped to zero, which UpdateAirSupplyDisplay draws as a hidden
            // bar.
            if (airSupply < 1)
                airSupply = 0;

            // The alarm sounds only when falling air lands exactly on 25, 20, 15 or 10. For
            // example, 26 minus 1 gives 25 and sounds, while 27 minus 3 gives 24 and stays silent.
            if (airSupply < 30 && airSupply > 5 && airSupply % 5 == 0 && before > airSupply)
            {
                oAudioPlayer.PlayHighPrioritySound(SoundType.Gameplay_AirAlarm);
            }

            UpdateAirSupplyDisplay();
        }

        public void Init()
        {
            oWQM = WorldQueryManager.SingleInstance;
            oSprites = Sprites.SingleInstance;
            oAudioPlayer = AudioPlayer.singleInstance;
            oLevelManager = LevelManager.SingleInstance;

            // get fullAir
            GameObject fullAir = GameObject.Find("AirFull");

            //if it's null play it safe and don't do anything
            if (fullAir == null) return;

            // Each indicator group starts hidden. Divers and reserve subs appear only once
            // SetDiversRemaining or SetReserveSubs is called.
            olDiverIndicators = oWQM.GetGameObjectsList("DiversRemainingContainer");
            for (int i = 0; i < olDiverIndicators.Count; i++)
            {
                olDiverIndicators[i].SetActive(false);
            }

            olScoreDigits    = oWQM.GetGameObjectsList("ScoreContainer");
            olDigitRenderers = new List<SpriteRenderer>();
            // Renderers are collected in digit order, which UpdateScoreDisplay relies on when it
            // maps string positions to sprites. The digits stay hidden until Reset shows them.
            for (int i = 0; i < olScoreDigits.Count; i++)
            {
                olDigitRenderers.Add(olScoreDigits[i].GetComponent<SpriteRenderer>());
                olScoreDigits[i].SetActive(false);
            }

            olReserveSubIndicators = oWQM.GetGameObjectsList("ReserveSubsContainer");
            for (int i = 0; i < olReserveSubIndicators.Count; i++)
            {
                olReserveSubIndicators[i].SetActive(false);
            }

            // get transforms
            this.oFullAirTransform = fullAir.GetComponent<Transform>();

            // get renderers
            this.oRenderer = fullAir.GetComponent<SpriteRenderer>();


            //hint
            goHintRescueAllDivers = oWQM.GetGameObject("hintRescueAllDivers");
            oHintRescueAllDiversRenderer = goHintRescueAllDivers.GetComponent<SpriteRenderer>();

            //pause indicator
            goPausedIndicator = oWQM.GetGameObject("pausedIndicator");

            // init color
            HintColorBlack.r = 0f;
            HintColorBlack.g = 0f;
            HintColorBlack.b = 0f;
            HintColorBlack.a = 1f;

            HintColorWhite.r = 1f;
            HintColorWhite.g = 1f;
            HintColorWhite.b = 1f;
            HintColorWhite.a = 1f;

              // Reset comes last because it uses the renderer, the lists and the hint and pause
              // objects found above.
              Reset();
        }

        /// <summary>
        /// Restores air, score, bar colour, the hint and the pause marker. ReserveSubs and
        /// DiversRemaining are left as they are; callers set them through their own methods.
        /// </summary>
        public void Reset()
        {
            // init values
            this.blinkTimer = 0;
            this.blinkShowingNormalColor = true;
            this.oColor.r = 1f;
            this.oColor.g = 1f;
            this.oColor.b = 1f;
            this.oColor.a = 1f;
            this.oRenderer.color = oColor;
            this.v2Position.x = -44f;
            this.v2Position.y = -65f;
            this.v2Scale = Vector2.zero;

            airSupply      = 100;
            Score          = 0;
            DisplayedScore = 0;

            // update it the first time
            UpdateAirSupplyDisplay();
            // With DisplayedScore equal to Score this call returns at once, so the digit sprites
            // are set to zero further down instead.
            UpdateScoreDisplay();
            for (int i = 0; i < olScoreDigits.Count; i++)
            {
                olScoreDigits[i].SetActive(true);
            }

           

            //only display the "rescue all the divers" hint for the first level
            hintTimer = 0f;
            hintFlashCounter = 0;
            // hintDisplayed is cleared only on level 1, so the flash starts over each time level 1
            // is reset.
            if (oLevelManager.GetCurrentPlayLevel() == 1)
            {
                hintDisplayed = false;
                goHintRescueAllDivers.SetActive(true);
            }
            else
            {
                goHintRescueAllDivers.SetActive(false);
            }

            for (int i = 0; i < olDigitRenderers.Count; i++)
            {
                olDigitRenderers[i].sprite = oSprites.ScoreDigits[0];
            }


            goPausedIndicator.SetActive(false);
        }

        public void Update()
        {
            // first of all check if blink is on
            UpdateAirSupplyWarningDisplay();

            // check score display
            UpdateScoreDisplay();

            //flashing "rescue all the divers" hint
            UpdateHintDisplay();

        }


        private void UpdateHintDisplay()
        {
            //nothing to do if hint has been displayed already
            if (hintDisplayed)
                return;

            //only display the "rescue all the divers" hint for the first level
            if (oLevelManager.GetCurrentPlayLevel() > 1)
                return;

            //flash it nine times then hide it
            hintTimer += 2.5f * Time.deltaTime;

            // hintTimer grows by 2.5 per second, so a flash step happens about every 0.4 seconds.
            if (hintTimer < 1f)
                return;

            hintTimer = 0;

            hintFlashCounter++;

            // Odd steps show white and even steps show black.
            if (hintFlashCounter % 2 == 0)
                oHintRescueAllDiversRenderer.color = HintColorBlack;
            else
                oHintRescueAllDiversRenderer.color = HintColorWhite;

            // After the ninth step, about 3.6 seconds in, the hint is hidden until the next
            // level-1 Reset.
            if (hintFlashCounter < 9)
                return;

            goHintRescueAllDivers.SetActive(false);
            hintDisplayed = true;
        }
        private void UpdateAirSupplyDisplay()
        {
            if (airSupply < 1)
            {
                // With no air the bar shrinks to nothing, and its position keeps its last value.
                this.oFullAirTransform.localScale = Vector2.zero;
                return;
            }

            // The bar is scaled to airSupply units wide, and its centre moves half that far right
            // of -44. For example, air 60 gives x = -14 and width 60.
            this.v2Position.x = -44f + (airSupply * 0.5f);

            this.v2Scale.x = airSupply;
            this.v2Scale.y = 6f;

            this.oFullAirTransform.position   = v2Position;
            this.oFullAirTransform.localScale = v2Scale;
        }
        private void UpdateDiversRemainingDisplay()
        {
            for (int i = 0; i < olDiverIndicators.Count; i++)
            {
                int DiverNumber = i + 1;

                if (DiverNumber > DiversRemaining)
                {
                    olDiverIndicators[i].SetActive(false);
                }
                else
                {
                    olDiverIndicators[i].SetActive(true);
                }
            }
        }
        private void UpdateAirSupplyWarningDisplay()
        {
            // Above 30 air the green channel is set back to 1 for the normal colour, and the blink
            // timer keeps whatever value it had.
            if (airSupply > 30)
            {
                oColor.g = 1f;
                oRenderer.color = oColor;
                return;
            }
       
            // first of all update timer
            this.blinkTimer += 50f * Time.deltaTime;

            // turn air red / orange
            if (this.blinkTimer < 15f)
                return;

            // blinkTimer rises by 50 per second, so a tick comes about every 0.3 seconds.
            this.blinkTimer = 0;

            // Between 16 and 30 air, the first tick with the flag false sets green to 0, and ticks
            // with the flag true leave it there, so the tint stays steady. Below 16, ticks with
            // the flag true set green back to 1, so the bar flashes.
            if (this.blinkShowingNormalColor)
            {
                if (airSupply < 16)
                {
                    this.oColor.g = 1f;
                }
            }
            else
            {
                this.oColor.g = 0f;
            }

            this.oRenderer.color = oColor;
            this.blinkShowingNormalColor = !blinkShowingNormalColor;

            
        }
        private void UpdateScoreDisplay()
        {

            if (DisplayedScore >= Score)
                return;

            // Adding 100 points therefore takes four frames to show in full.
            DisplayedScore += 25;

            string szScoreValue = DisplayedScore.ToString("000000");

            for (int i = 0; i < olDigitRenderers.Count; i++)
            {
                int digit = Convert.ToInt32(szScoreValue.Substring(i, 1));

                // Each digit value from 0 to 9 indexes oSprites.ScoreDigits directly.
                olDigitRenderers[i].sprite = oSprites.ScoreDigits[digit];
            }


            // The diver indicators are refreshed on every score step as well.
            UpdateDiversRemainingDisplay();
        }
        private void UpdateReservedSubsDisplay()
        {
            for (int i = 0; i < olReserveSubIndicators.Count; i++)
            {
                // Indicator i is shown when i+1 is at most ReserveSubs. For example, 2 subs with 4
                // indicators show the first two.
                int ReserveSubNumber= i + 1;

                if (ReserveSubNumber > ReserveSubs)
                {
                    olReserveSubIndicators[i].SetActive(false);
                }
                else
                {
                    olReserveSubIndicators[i].SetActive(true);
                }
            }
        }

        public static HUDManager SingleInstance
        {
            get
            {
                if (singleInstance == null)
                    singleInstance = new HUDManager();

                return singleInstance;
            }
        }

    }
}
