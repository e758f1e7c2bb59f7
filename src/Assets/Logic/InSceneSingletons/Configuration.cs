/*
 * Holds the game's tuning values as public fields on one scene component, so Unity serializes them
 * and the scene's stored values replace the field initializers. The component is reachable from
 * other scripts through the static SingleInstance property once Awake has run. The arrays and
 * vectors carry per-level, per-lane and per-axis values, and the code that reads them decides how
 * they are indexed.
 */
using UnityEngine;

namespace Assets.Logic.InSceneSingletons
{
    public class Configuration : MonoBehaviour
    {
        // Constants
        public const int NUMBER_OF_WAVES = 3;       

        /// <summary>
        /// Because this is set in Awake, SingleInstance returns null to any script that reads it
        /// earlier, and the last Configuration to wake replaces any earlier one.
        /// </summary>
        private static Configuration singleInstance;// Need this to call it from other scripts.

        // General      
        public float MenuCursorMoveDelay = 1.0f;
        public float LevelAnnounceFadeInSpeed = 0.8f;
        public float LevelAnnounceFadeOutSpeed = 0.5f;

        // Level/waves/wave # of divers appearance delay
        public int LevelToStartAt;
        /// <summary>
        /// These arrays have no initializer, so they hold whatever the scene assigns. An array left
        /// empty in the Inspector has length 0, and any index into it throws.
        /// </summary>
        public int[] LevelTotalDiversPer;
        public float[] LevelDelayBetweenDiversAppearance;
        public float[] LevelDelayBetweenGroupAppearance;
        public float DiversAppearanceDelay = 4.0f;
        
        // World
        public float[] SubLaneYPositions;
        
        // Diver
        public Vector2 DiverMovementSpeed;
        public float DiverAnimSpeed;

        // Enemies
        public Vector2 EnemySubSpeed;              
        public float EnemySubAnimSpeed;

        public Vector2 EnemySharkSpeed;        
        public float EnemySharkAnimSpeed;

        public Vector2 EnemyJellyfishSpeed;        
        public float EnemyJellyfishAnimSpeed;

        public Vector2 EnemyStingraySpeed;
        public float EnemyStingrayAnimSpeed;

        /// <summary>
        /// Like the other Vector2 settings, this holds separate x and y components.
        /// </summary>
        public Vector2 EnemySpeedIncrease;
        public float EnemyShootingDelay = 3.0f;
        public float LessThanYDistanceToPlayerForShooting;
        public float AtLeastXDistanceToPlayerForShooting;

        // Enemy behavior vars
        public float EnemyProjectileSpeed = 100f;        

        // Player
        public float playerMovementSpeed = 500f;
        public float playerAnimSpeed = 2f;
        public int playerTotalLives;

        // Player behaviors
        public float PlayerShootingDelay = 5f;
        public float PlayerProjectileSpeed = 500.0f;
        public float PlayerAirUseSpeed;
        public float PlayerTimeAllowedOnSurface;

        // Decorative stuff          
        public float LadderSpeed;
        public float DiverWavingSpeed;
        public int RisingBubblesCount;
        public float RisingBubbleAppearDelay;
        public float RisingBubbleMoveSpeed;
        public float RisingBubbleAnimSpeed;
        public float WaterSurfaceAnimSpeed;

        #region Access methods
        // Access methods
        public static Configuration SingleInstance
        {
            get
            {
                return singleInstance;
            }
        }

        /// <summary>
        /// Awake runs before any Start, so scripts reading SingleInstance from their own Start find
        /// it set.
        /// </summary>
        void Awake()
        {
            singleInstance = this;
        }
        #endregion
    }
    
}
