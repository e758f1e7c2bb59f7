/*
 * Runs the level flow of the game as a lazily created singleton. Init gathers the other manager
 * singletons and the two level announcement sprites, Reset rewinds to the configured starting
 * level, and Update is then called once per frame. Each level opens with the announcement fading
 * in and out. A gameplay state then spawns enemy groups and divers on per-level timers from
 * Configuration, and sends a fast sub when the player stays surfaced too long. Rescuing divers
 * counts down a per-level total; reaching zero starts the next level, until level 12 is cleared
 * and Update starts returning true.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Logic.Utility;
using Assets.Logic.InSceneSingletons;
using Assets.Logic.GameObjects;
using Assets.Logic.Enums;

namespace Assets.Logic.Managers
{
	public class LevelManager
	{
		/// <summary>
		/// Backing field for SingleInstance, created on first access.
		/// </summary>
		static LevelManager singleInstance;
        /// <summary>
        /// Index of the level word sprite in olLevelAnnounceTexts; LEVEL_NUMBER indexes the digit
        /// sprite shown beside it.
        /// </summary>
        private int LEVEL_TEXT = 0;
		private int LEVEL_NUMBER = 1;
        /// <summary>
        /// One flag per entry of Configuration.SubLaneYPositions. A flag is set when a sub is
        /// spawned on that lane and cleared by EnemyHasLeftLane, so sub groups are not placed on a
        /// busy lane. Allocated in Init.
        /// </summary>
        private bool[] laneInUse;
		
        private AudioPlayer oAudioPlayer;
        private List<LevelTextObject> olLevelAnnounceTexts;
        private WorldQueryManager oWQM;
        private Configuration oConfiguration;
        private EnemyManager oEnemyManager;
        private DiverManager oDiverManager;
        private Sprites oSprites;
        private DecorativeManager oDecorativeManager;
        private PlayerManager oPlayerManager;
        private ProjectileManager oProjectileManager;
        private HUDManager oHUDManager;

        /// <summary>
        /// Counts down as divers are saved; StartNewLevel loads it from LevelTotalDiversPer.
        /// </summary>
        private int DiversRemainingToBeRescued;
        /// <summary>
        /// Seconds until the next diver may spawn; it counts down during gameplay and is reloaded
        /// only after a successful spawn.
        /// </summary>
        private float NextDiverSpawnTimer;
        private float NextEnemyGroupSpawnTimer;
        private int ActiveEnemiesRemaining;
		
		/// <summary>
		/// Current phase: announcement fade in, fade out, then gameplay. It is changed only through
		/// SetNewState.
		/// </summary>
		private LevelStateType eState;
		private Color fadeColor;
		/// <summary>
		/// 1-based level number; config arrays and LevelNumbers sprites are indexed with
		/// CurPlayLevel - 1.
		/// </summary>
		private int CurPlayLevel;
        private bool ClearedAllPlayLevels;
    
        // Constructor
        public LevelManager()
        {
        }

        public int DiversLeftToRescue
        {
            get
            {
                return this.DiversRemainingToBeRescued;
            }
        }

        /// <summary>
        /// Spawns a diver at once, skipping the timer and count checks that HandleDiverAppearance
        /// applies. Random.Range(1, 100) yields 1 to 99, so 49 of 99 rolls start at -144 swimming
        /// right.
        /// </summary>
        public void SendOutDiver()
        {
            DiverStateType eStateType = DiverStateType.SwimAcrossLeft;
            FacingType eFacing = FacingType.left;
            float xPos = 0f;

            // Decide which way it will face								
            if (Random.Range( 1, 100 ) > 50)
            {
                xPos = -144f;
                eStateType = DiverStateType.SwimAcrossRight;
                eFacing = FacingType.right;
            }
            else
            {
                xPos = 144f;
                eStateType = DiverStateType.SwimAcrossLeft;
                eFacing = FacingType.left;
            }
            
            if ( CreateLevelDiver( eStateType, xPos, eFacing ) == true )
            {
                // Only a successful spawn restarts the diver delay for the current level.
                this.NextDiverSpawnTimer = this.oConfiguration.LevelDelayBetweenDiversAppearance[ this.CurPlayLevel - 1 ];
            }
        }

        public int GetCurrentPlayLevel()
        {
            return this.CurPlayLevel;
        }

        /// <summary>
        /// Clamps at zero so extra calls cannot drive the count negative, and returns the new
        /// count.
        /// </summary>
        public int DecrementEnemyCount()
        {
            this.ActiveEnemiesRemaining--;

            if ( this.ActiveEnemiesRemaining < 1 )
            {
                this.ActiveEnemiesRemaining = 0;
            }

            return this.ActiveEnemiesRemaining;
        }

        /// <summary>
        /// Called per rescued diver: clamps at zero, pushes the count to the HUD, then checks for
        /// completion. When that starts the next level, the returned value is already the new
        /// level's total. For example, saving the last diver on level 2 returns
        /// LevelTotalDiversPer[2].
        /// </summary>
        public int DecrementDiversToBeSavedCount()
        {
            this.DiversRemainingToBeRescued--;

            if (this.DiversRemainingToBeRescued < 1)
            {
                this.DiversRemainingToBeRescued = 0;
            }

            this.oHUDManager.SetDiversRemaining(this.DiversRemainingToBeRescued);

            this.CheckLevelCleared();

            return this.DiversRemainingToBeRescued;
        }

        /// <summary>
        /// Returns false while divers remain. At zero, levels below 12 advance at once through
        /// StartNewLevel, while level 12 or above only sets ClearedAllPlayLevels; true is returned
        /// in both cases.
        /// </summary>
        public bool CheckLevelCleared()
        {
            if ( this.DiversRemainingToBeRescued > 0)
                return false;

            if (this.CurPlayLevel < 12)
            {           
                this.StartNewLevel();
            }
            else
            {
                this.ClearedAllPlayLevels = true;
            }
            
            return true;
        }   

        /// <summary>
        /// Frees a sub lane so CreateLevelEnemySubs can use it again; lane must be a valid index
        /// into laneInUse.
        /// </summary>
        public void EnemyHasLeftLane( int lane )
        {
            this.laneInUse[ lane ] = false;
        }
		
		/// <summary>
		/// Reset and Update use the cached singletons and announce sprites, so this must run first.
		/// If no announce objects are found, it logs and returns before laneInUse is allocated.
		/// </summary>
		public void Init()
		{
			this.oAudioPlayer = AudioPlayer.singleInstance;
            this.oSprites = Sprites.SingleInstance;
            this.oConfiguration = Configuration.SingleInstance;
            this.oEnemyManager = EnemyManager.SingleInstance;
            this.oDiverManager = DiverManager.SingleInstance;
            this.oDecorativeManager = DecorativeManager.SingleInstance;
            this.oPlayerManager = PlayerManager.SingleInstance;
            this.oProjectileManager = ProjectileManager.SingleInstance;
            this.oHUDManager = HUDManager.SingleInstance;

            this.oWQM = WorldQueryManager.SingleInstance;			
            this.olLevelAnnounceTexts = this.oWQM.GetLevelAnnounceObjects( "LevelAnnounceContainer" );
			if ( this.olLevelAnnounceTexts.Count < 1 )
			{
				Debug.Log( "Did not find Level Announce Objects" );
				return;
			}
			
            // Create list of enemy sub lanes, marking which ones are in use
            this.laneInUse = new bool[ this.oConfiguration.SubLaneYPositions.Length ];
		}
		
		/// <summary>
		/// CurPlayLevel is set one below LevelToStartAt because StartNewLevel increments it first.
		/// For example, LevelToStartAt 1 gives 0, then level 1 using config index 0. Both announce
		/// sprites are made transparent and hidden until the fade-in shows them.
		/// </summary>
		public void Reset()
		{
			this.CurPlayLevel = this.oConfiguration.LevelToStartAt - 1;
			this.ClearedAllPlayLevels = false;
			this.olLevelAnnounceTexts[ LEVEL_TEXT ].renderer.color = new Color( 1f, 1f, 1f, 0f );
			this.olLevelAnnounceTexts[ LEVEL_TEXT ].gameObject.SetActive( false );
			this.olLevelAnnounceTexts[ LEVEL_NUMBER ].renderer.color = new Color( 1f, 1f, 1f, 0f );
			this.olLevelAnnounceTexts[ LEVEL_NUMBER ].gameObject.SetActive( false );
			
			this.StartNewLevel();
		}
		
		/// <summary>
		/// Runs the handler for the current state. It returns true once all levels are cleared, and
		/// keeps doing so until Reset clears the flag.
		/// </summary>
		public bool Update()
		{
			switch( this.eState )
			{
				case LevelStateType.IntroduceLevelFadeIn:
					this.StateIntroduceFadeIn();
				break;
				
				case LevelStateType.IntroduceLevelFadeOut:
					this.StateIntroduceFadeOut();
				break;
				
				case LevelStateType.GamePlay:
					this.StateGameplayActive();
				break;
					
			}

            if (this.ClearedAllPlayLevels)
            {
                return true;
            }

            return false;
		}
		
		// --------------State Functions START----------------------
		private void StateIntroduceFadeIn()
		{
			// Alpha rises by LevelAnnounceFadeInSpeed per second and is clamped at 1. The switch
			// to fade-out happens on the frame after alpha reaches 1. For example, speed 2 at 60
			// frames per second adds about 0.033 per frame, about 30 frames in all.
			if ( this.fadeColor.a < 1f )
			{
				this.fadeColor.a += ( this.oConfiguration.LevelAnnounceFadeInSpeed * Time.deltaTime );
				if ( this.fadeColor.a > 1f )
				{
					this.fadeColor.a = 1f;
				}
				
				this.olLevelAnnounceTexts[ LEVEL_TEXT ].renderer.color = this.fadeColor;
				this.olLevelAnnounceTexts[ LEVEL_NUMBER ].renderer.color = this.fadeColor;								
			}
			else
			{
				this.SetNewState( LevelStateType.IntroduceLevelFadeOut );
			}
		}
		
		private void StateIntroduceFadeOut()
		{
			if ( this.fadeColor.a > 0f )
			{
				this.fadeColor.a -= ( this.oConfiguration.LevelAnnounceFadeOutSpeed * Time.deltaTime );
				if ( this.fadeColor.a < 0f )
				{
					this.fadeColor.a = 0f;
				}
				
				this.olLevelAnnounceTexts[ LEVEL_TEXT ].renderer.color = this.fadeColor;
				this.olLevelAnnounceTexts[ LEVEL_NUMBER ].renderer.color = this.fadeColor;
				
				// Both sprites are disabled on the frame alpha hits zero. GamePlay starts on the
				// following frame, so spawning waits until the announcement is gone.
				if ( this.fadeColor.a == 0f )
				{
					this.olLevelAnnounceTexts[ LEVEL_TEXT ].gameObject.SetActive( false );
					this.olLevelAnnounceTexts[ LEVEL_NUMBER ].gameObject.SetActive( false );
				}				
			}
			else
			{
				this.SetNewState( LevelStateType.GamePlay );
			}
		}
		
		/// <summary>
		/// Runs every gameplay frame; each handler does its own timer or trigger check and returns
		/// early when nothing should spawn.
		/// </summary>
		private void StateGameplayActive()
		{
			this.HandleEnemyAppearance();
			this.HandleDiverAppearance();
			this.HandleFastSubAtSurfaceAppearance();
		}
		// --------------State Functions END------------------------
		
		private void HandleFastSubAtSurfaceAppearance()
		{
            // Proceeds only when PlayerManager flags a long stay at the surface. One sub is sent
            // across at height 50 with lane -1, so it is not tracked in laneInUse, and the surface
            // tracker is reset so one trigger yields one sub.
            if ( this.oPlayerManager.PlayerSurfacedTooLong == false )
            {
                return;
            }

            EnemyStateType eStateType = EnemyStateType.MoveLeft;
            FacingType eFacing = FacingType.left;
            float xPos = 0f;
            Vector2 v2 = new Vector2();
					
            // Decide which way it will face								
            if (Random.Range( 1, 100 ) > 50)
            {
                xPos = -184f;
                eStateType = EnemyStateType.MoveRight;
                eFacing = FacingType.right;
            }
            else
            {
                xPos = 184f;
                eStateType = EnemyStateType.MoveLeft;
                eFacing = FacingType.left;
            }
            
            v2.x = xPos;
            v2.y = 50f;
            this.oEnemyManager.CreateEnemy( EnemyType.sub1, eStateType, eFacing, v2, -1, true );
            this.oPlayerManager.ResetSurfaceTimeTracker();
		}
		
		private void HandleEnemyAppearance()
		{
			EnemyStateType eStateType = EnemyStateType.MoveLeft;
			FacingType eFacing = FacingType.left;
			float xPos = 0f;
			bool bCreated = false;
			
			// The group timer counts down in seconds. Once it is at or below zero, a group is
			// attempted every frame until one spawns.
			this.NextEnemyGroupSpawnTimer -= ( 1f * Time.deltaTime ) ;
			if ( this.NextEnemyGroupSpawnTimer > 0f )
			{
				return;
			}
						
			// Decide which way it will face
			xPos = 0;							
			if ( Random.Range( 1, 100 ) > 50 )
			{
				// Enemies start at x ±184, further out than divers at ±144, and head toward the
				// other side.
				xPos = -184;
				eStateType = EnemyStateType.MoveRight;
				eFacing = FacingType.right;
			}
			else
			{
				xPos = 184;
				eStateType = EnemyStateType.MoveLeft;
				eFacing = FacingType.left;
			}
			
			// Random.Range(1, 99) gives 1 to 98. Division by 25 maps 1-24 to 0, 25-49 to 1, 50-74
			// to 2 and 75-98 to 3, so each group type gets about a quarter of the rolls.
			switch( Random.Range( 1, 99 ) / 25 ) //Divide random range to be able to see all 4 types of enemies
			{
				case 0://subs
					bCreated = this.CreateLevelEnemySubs( eStateType, xPos, eFacing );
				break;
				
				case 1://sharks
					bCreated = this.CreateLevelEnemySharks( eStateType, xPos, eFacing );
				break;
					
				case 2://jellyfish
					bCreated = this.CreateLevelEnemyJellyfish( eStateType, xPos, eFacing );
				break;
				
				case 3://stingrays
					bCreated = this.CreateLevelEnemyStingrays( eStateType, xPos, eFacing );
				break;
			}						
			
			// If nothing was created, for example because the chosen sub lane was busy, the timer
			// stays expired and a new random group is tried next frame.
			if ( bCreated )
			{
                this.NextEnemyGroupSpawnTimer = oConfiguration.LevelDelayBetweenGroupAppearance[CurPlayLevel - 1];
			}
		}
		
        private void HandleDiverAppearance()
		{	
			DiverStateType eStateType = DiverStateType.SwimAcrossLeft;
			FacingType eFacing = FacingType.left;
					
			this.NextDiverSpawnTimer -= ( 1f * Time.deltaTime ) ;
			if ( this.NextDiverSpawnTimer > 0f)
			{
				return;
			}

            // Divers swimming plus those carried by the player count against the remaining total.
            // For example, 3 remaining with 2 swimming and 1 on board blocks a spawn.
            int ActiveDiverCount = this.oDiverManager.ActiveDiversCount + this.oPlayerManager.DiversOnBoard;

            if ( this.DiversRemainingToBeRescued <= ActiveDiverCount )
			{
				return;
			}
			
			//Random position for starting point
            float xPos = 0;						
			
			// Decide which way it will face
			if ( Random.Range( 1, 100 ) > 50 )
			{
				xPos = -144f;
				eStateType = DiverStateType.SwimAcrossRight;
				eFacing = FacingType.right;
			}
			else
			{
				xPos = 144f;
				eStateType = DiverStateType.SwimAcrossLeft;
				eFacing = FacingType.left;
			}
            
			if ( this.CreateLevelDiver( eStateType, xPos, eFacing ) )
			{
                this.NextDiverSpawnTimer = this.oConfiguration.LevelDelayBetweenDiversAppearance[ this.CurPlayLevel - 1 ];
			}
		}
		
		/// <summary>
		/// True when no sub currently holds the lane.
		/// </summary>
		private bool LaneIsClear( int lane )
		{
			if ( this.laneInUse[ lane ] == true )
			{
				return false;
			}
			
			return true;
		}
		
        /// <summary>
        /// Picks one of three sub formations with Random.Range(0, 299) / 100, giving 0, 1 or 2, and
        /// marks each lane it fills. A sub whose lane is busy is skipped. If EnemyManager refuses a
        /// sub, the method returns at once and keeps any subs already placed. The result is true if
        /// at least one sub was created.
        /// </summary>
        private bool CreateLevelEnemySubs( EnemyStateType eState, float xPos, FacingType eFacing )
		{			
			Vector2 v2 = new Vector2();
			int lane;
			int nRand = Random.Range( 0, 299 ) / 100; //[0-2] random

            bool bCreated = false;

			switch( nRand )
			{
				case 0://One sub moving alone on a lane
                    lane = Random.Range(0, this.oConfiguration.SubLaneYPositions.Length);
					if ( this.LaneIsClear( lane ) )
					{
						v2.x = xPos;
						v2.y = this.oConfiguration.SubLaneYPositions[ lane ];
                        if (!this.oEnemyManager.CreateEnemy(EnemyType.sub1, eState, eFacing, v2, lane, false))
						{
							return bCreated;
						}
						
                        bCreated = true;
						this.laneInUse[ lane ] = true;
					}
				break;
				
				case 1://Two subs spaced out, one on lane and other either 1 above or below
                    // The upper bound is exclusive, so lane is at most Length - 2 and lane + 1
                    // stays in the array; for example, 5 lanes give lane 0 to 3.
                    lane = Random.Range(0, (this.oConfiguration.SubLaneYPositions.Length) - 1);
					if ( this.LaneIsClear( lane ) )
					{
						v2.x = xPos;
						v2.y = this.oConfiguration.SubLaneYPositions[ lane ];
                        if (!this.oEnemyManager.CreateEnemy(EnemyType.sub1, eState, eFacing, v2, lane, false))
						{
							return bCreated;
						}
						
                        bCreated = true;
						this.laneInUse[ lane ] = true;
					}
					
					// The second sub uses the next lane even if the first lane was busy.
					lane = ( lane + 1 );
					if ( this.LaneIsClear( lane ) )
					{
						v2.x = xPos;
						v2.y = this.oConfiguration.SubLaneYPositions[ lane ];
                        if (!this.oEnemyManager.CreateEnemy(EnemyType.sub1, eState, eFacing, v2, lane, false))
						{
							return bCreated;
						}
						
						bCreated = true;
						this.laneInUse[ lane ] = true;
					}
				break;
				
				case 2://3 Subs, build a triangle
                    // Lane is at most Length - 3, so lane + 2 is valid. The middle sub sits at
                    // xPos and the outer two are shifted by 22 times the facing's integer value,
                    // forming the triangle.
                    lane = Random.Range(0, (this.oConfiguration.SubLaneYPositions.Length) - 2);					
					if ( this.LaneIsClear( lane ) )
					{
						v2.x = xPos - ( 22f * ( int )eFacing );
						v2.y = this.oConfiguration.SubLaneYPositions[ lane ];
						if ( !this.oEnemyManager.CreateEnemy( EnemyType.sub1, eState, eFacing, v2, lane, false ) )
						{
							return bCreated;
						}
							
                        bCreated = true;
						this.laneInUse[ lane ] = true;
					}
					
					lane = ( lane + 1 );
					if ( this.LaneIsClear( lane ) )
					{
						v2.x = xPos;
						v2.y = this.oConfiguration.SubLaneYPositions[ lane ];
						if ( !this.oEnemyManager.CreateEnemy( EnemyType.sub1, eState, eFacing, v2, lane, false ) )
						{
							return bCreated;
						}
							
						bCreated = true;
						this.laneInUse[ lane ] = true;
					}
					
					lane = ( lane + 1 );
					if ( this.LaneIsClear( lane ) )
					{
						v2.x = xPos - ( 22f * ( int )eFacing );
						v2.y = this.oConfiguration.SubLaneYPositions[ lane ];
						if ( !this.oEnemyManager.CreateEnemy( EnemyType.sub1, eState, eFacing, v2, lane, false ) )
						{
							return bCreated;
						}
							
                        bCreated = true;
						this.laneInUse[ lane ] = true;
					}
				break;
			}
			
            return bCreated;
		}
		
        /// <summary>
        /// Spawns one shark, or a pair at the same random depth between -11 and -1. The second of a
        /// pair is offset by 32 to 48 times the facing's integer value. Sharks use lane -1 and are
        /// not tracked in laneInUse.
        /// </summary>
        private bool CreateLevelEnemySharks( EnemyStateType eState, float xPos, FacingType eFacing )
		{			
			Vector2 v2 = new Vector2();
			int nRand = Random.Range( 0, 199 ) / 100;//[0-1] random
            
			bool bCreated = false;
			
			switch( nRand )
			{
				case 0:
					v2.x = xPos;
					v2.y = Random.Range( -11f, -1f );
					if ( !this.oEnemyManager.CreateEnemy( EnemyType.shark, eState, eFacing, v2, -1, false ) )
					{
						return bCreated;
					}
					
					bCreated = true;
				break;
				
				case 1:
					float CalcedY = Random.Range( -11f, -1f );
					
					v2.x = xPos;
					v2.y = CalcedY;
					if ( !this.oEnemyManager.CreateEnemy( EnemyType.shark, eState, eFacing, v2, -1, false ) )
					{
						return bCreated;
					}
					
					bCreated = true;
					
					v2.x = xPos - ( Random.Range( 32f, 48f ) * ( int )eFacing );
					v2.y = CalcedY;
					if ( !this.oEnemyManager.CreateEnemy( EnemyType.shark, eState, eFacing, v2, -1, false ) )
					{
						return bCreated;
					}
					
					bCreated = true;
				break;
				
			}
			
			return bCreated;
		}
		
        private bool CreateLevelEnemyStingrays( EnemyStateType eState, float xPos, FacingType eFacing )
		{			
			Vector2 v2 = new Vector2();
			int nRand = Random.Range( 0, 199 ) / 100;//[0-1] random
            
			bool bCreated = false;
			
			// With the roll forced to 0, only a single stingray at depth -27 to -25 is spawned.
			nRand = 0;//dont do anythign with x2 just yet
			switch( nRand )
			{
				case 0:
					v2.x = xPos;
					v2.y = Random.Range( -27f, -25f );
					if ( !this.oEnemyManager.CreateEnemy( EnemyType.stingray, eState, eFacing, v2, -1, false ) )
					{
						return bCreated;
					}
					
					bCreated = true;
				break;
				
				case 1:
					float CalcedY = Random.Range( -27f, -25f );
					
					v2.x = xPos;
					v2.y = CalcedY;
					if ( !this.oEnemyManager.CreateEnemy( EnemyType.stingray, eState, eFacing, v2, -1, false ) )
					{
						return bCreated;
					}
					
					bCreated = true;
					
					v2.x = xPos - ( Random.Range( 12f, 32f ) * ( int )eFacing );
					v2.y = CalcedY;
					if ( !this.oEnemyManager.CreateEnemy( EnemyType.stingray, eState, eFacing, v2, -1, false ) )
					{
						return bCreated;
					}
					
					bCreated = true;
				break;
				
			}
			
			return bCreated;
		}
		
        /// <summary>
        /// One jellyfish, or a pair at depth -40 to -38 with the second offset by 4 to 16 times the
        /// facing's integer value; returns true if at least one was created.
        /// </summary>
        private bool CreateLevelEnemyJellyfish(EnemyStateType eState, float xPos, FacingType eFacing)
		{			
			Vector2 v2 = new Vector2();
			int nRand = Random.Range( 0, 199 ) / 100;//[0-1] random
            
			bool bCreated = false;
			
			switch( nRand )
			{
				case 0:
					v2.x = xPos;
					v2.y = Random.Range( -40f, -38f );
					if ( !this.oEnemyManager.CreateEnemy( EnemyType.jellyfish, eState, eFacing, v2, -1, false ) )
					{
						return bCreated;
					}
					
					bCreated = true;
				break;
				
				case 1:
					float CalcedY = Random.Range( -40f, -38f );
					
					v2.x = xPos;
					v2.y = CalcedY;
					if ( !this.oEnemyManager.CreateEnemy( EnemyType.jellyfish, eState, eFacing, v2, -1, false ) )
					{
						return bCreated;
					}
					
					bCreated = true;
					
					v2.x = xPos - ( Random.Range( 4f, 16f ) * ( int )eFacing );
					v2.y = CalcedY;
					if ( !this.oEnemyManager.CreateEnemy( EnemyType.jellyfish, eState, eFacing, v2, -1, false ) )
					{
						return bCreated;
					}
					
					bCreated = true;
				break;
				
			}
			
			return bCreated;
		}
		
        /// <summary>
        /// Gives the diver a random depth between -39 and 0 and returns whether DiverManager
        /// accepted it.
        /// </summary>
        private bool CreateLevelDiver( DiverStateType eState, float xPos, FacingType eFacing )
        {
			Vector2 v2 = new Vector2();
        
            v2.x = xPos;
            v2.y = Random.Range( -39f, 0f );
            
            if ( !this.oDiverManager.CreateDiver( eState, eFacing, v2 ) )
			{
				return false;
			}
			
			return true;
        }   
        		
		/// <summary>
		/// Advances CurPlayLevel and loads that level's group delay and diver total, so the level
		/// must exist in those Configuration arrays. The enemy, diver, decorative and projectile
		/// managers are reset so nothing carries over. NextDiverSpawnTimer keeps its previous
		/// value.
		/// </summary>
		private void StartNewLevel()
		{
			this.CurPlayLevel++;

            this.NextEnemyGroupSpawnTimer = this.oConfiguration.LevelDelayBetweenGroupAppearance[this.CurPlayLevel - 1];
            this.DiversRemainingToBeRescued = this.oConfiguration.LevelTotalDiversPer[this.CurPlayLevel - 1];
            this.oHUDManager.SetDiversRemaining( this.DiversRemainingToBeRescued );
            this.oEnemyManager.Reset();
			this.oDiverManager.Reset();
            this.oDecorativeManager.Reset();
			this.oProjectileManager.Reset();
			
			this.ActiveEnemiesRemaining = 0;
			
			if ( this.CurPlayLevel < 1 )
			{
				this.CurPlayLevel = 1;
			}
			
			// Start off the level
			this.SetNewState( LevelStateType.IntroduceLevelFadeIn );
		}	
		
		/// <summary>
		/// Only IntroduceLevelFadeIn does setup: it plays the start sound, resets the fade colour
		/// to transparent white, enables both announce sprites and shows LevelNumbers[CurPlayLevel
		/// - 1].
		/// </summary>
		private void SetNewState( LevelStateType eNewState )
		{
			switch( eNewState )
			{
				case LevelStateType.IntroduceLevelFadeIn:
					this.oAudioPlayer.PlayHighPrioritySound( SoundType.Gameplay_StartLevel, 0f, 1f );
					this.fadeColor.r = 1f;
					this.fadeColor.g = 1f;
					this.fadeColor.b = 1f;
					this.fadeColor.a = 0f;
					this.olLevelAnnounceTexts[ LEVEL_TEXT ].renderer.color = this.fadeColor;
					this.olLevelAnnounceTexts[ LEVEL_TEXT ].gameObject.SetActive( true );
					this.olLevelAnnounceTexts[ LEVEL_NUMBER ].renderer.color = this.fadeColor;
					this.olLevelAnnounceTexts[ LEVEL_NUMBER ].gameObject.SetActive( true );
					this.olLevelAnnounceTexts[ LEVEL_NUMBER ].renderer.sprite = this.oSprites.LevelNumbers[ this.CurPlayLevel - 1 ];
				break;
			}
			
			this.eState = eNewState;
		}
		
		/// <summary>
		/// Creates the single instance on first access; Init must still be called on it.
		/// </summary>
		public static LevelManager SingleInstance
		{
			get
			{
				if (singleInstance == null)
				{
					singleInstance = new LevelManager();
				}
				
				return singleInstance;
			}
		}
	}
}
