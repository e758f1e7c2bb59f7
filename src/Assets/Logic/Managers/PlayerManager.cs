/*
 * Runs the player's submarine each frame as a two-state machine. In Spawning it flashes before it
 * can be controlled. In Normal it handles movement, shooting, air, enemy contact, diver rescue and
 * time on the surface. Init must run before Update or Reset, because it caches the singletons and
 * the scene player object that every other method reads. DamagePlayer is called from the air and
 * collision checks here and from ProjectileManager, and on death it either ends the game or
 * restarts spawning; positions are kept as floats in v2Position and copied to the transform.
 */
using UnityEngine;
using Assets.Logic.Utility;
using Assets.Logic.GameObjects;
using Assets.Logic.Enums;
using Assets.Logic.InSceneSingletons;

namespace Assets.Logic.Managers
{
	public class PlayerManager
	{
		// Instance (self) info
		static private PlayerManager singleInstance;
		/// <summary>
		/// Created lazily on first access; Init still has to be called before any other member is
		/// used.
		/// </summary>
		static public PlayerManager SingleInstance
		{ 
			get{
				if( singleInstance == null ){ singleInstance = new PlayerManager(); }
				return singleInstance;
			}
		}
		
		// Internal Variables
			
			// Constants
			private AudioPlayer oAudioPlayer;	
			private PlayerObject oPlayer;	
			private Configuration oConfig;
			private WorldScanningManager oScanner;
			private ProjectileManager oProjectileManager;
			private Sprites oSprites;
			private ParticleManager oParticleManager;
			private LevelManager oLevelManager;
			private HUDManager oHUDManager;
			private EnemyManager oEnemyManager;
			private HelicopterManager oLadderManager;
		
			// State related
			private bool RefillingAirLastFrame;
			/// <summary>
			/// Seconds spent in Normal state at or above y 45; cleared as soon as the player drops
			/// below that height, and by ResetSurfaceTimeTracker and Reset.
			/// </summary>
			private float timeOnSurface = 0;

		// Init
		public void ResetSurfaceTimeTracker()
		{ timeOnSurface = 0; }
		
		// Public Variables and Methods
		
		public bool PlayerSurfacedTooLong{ get{ return timeOnSurface >= oConfig.PlayerTimeAllowedOnSurface ? true : false; } }
		
		/// <summary>
		/// Never more than 1, because carrying is a single flag.
		/// </summary>
		public int DiversOnBoard{ get{ return oPlayer.carryingDiver ? 1 : 0; } }
		
		public Vector2 PlayerPosition{ get{ return oPlayer.transform.position; } }
		
		/// <summary>
		/// Ignored outside Normal state, so a spawning sub cannot be hurt. Returns true only when
		/// this hit destroyed the sub, whether or not the game is over. Example: Spawning sets
		/// health to 1, so one point of damage takes it to 0 and the sub is destroyed.
		/// </summary>
		public bool DamagePlayer( int damage, bool delayExplosionSound )
		{
			if( oPlayer.eState!= PlayerStateType.Normal ){ return false; }
			
			oPlayer.health -= damage;
			if( oPlayer.health > 0 ){ return false; }
			
			// player died
			if( delayExplosionSound ){
				// The enemy-collision path passes true here; running out of air passes false.
				oAudioPlayer.PlayHighPrioritySound( SoundType.Gameplay_PlayerDestroyed, 0.1f, 1f );
			}else{
				oAudioPlayer.PlayHighPrioritySound( SoundType.Gameplay_PlayerDestroyed, 0.0f, 1f );
			}
			
			oParticleManager.CreateParticleExplosion( ParticleType.Explosion, oPlayer.transform.position, 16 );
			
			// reset the player
				// pull the ladder to the player as if he's carrying a diver, but without a diver
			oLadderManager.PullLadderUp();
			
			// reduce reserve sub counter
			oHUDManager.UseReserveSub();
			// Reset starts the count at playerTotalLives - 1. With 3 lives and one reserve used
			// per death, that is 2, 1, 0 and then -1 on the third death, which means game over.
			if( oHUDManager.NumberOfReserveSubs < 0 )
			{
				// player ran out of reserve subs - game over
				return true;
			}
			
			// spawn a new player sub
				//spawn animation will handle resetting the player
			SetNewState( PlayerStateType.Spawning );
			
			// True here means the sub was lost; the Spawning state resets position, health and
			// air.
			return true;
		}
		
		/// <summary>
		/// Returns false with no side effects when a diver is already aboard, so a second pickup is
		/// refused.
		/// </summary>
		public bool CollectedADiver()
		{
			// do nothing if already carrying one
			if( oPlayer.carryingDiver ){ return false; }
			
			// play animation of a diver getting picked up
			oAudioPlayer.PlayHighPrioritySound( SoundType.Gameplay_HelicopterLadder, 0f, 1f );
			oLadderManager.BringOutHelicopter();
			
			// mark that the player has a diver on board
			oPlayer.carryingDiver = true;
			
			return true;
		}
		
		/// <summary>
		/// Needs the other singletons and a scene object named "Player". The 14x7 size set below is
		/// the box used for enemy collisions. oScanner is a private new instance and is not shared.
		/// </summary>
		public void Init()
		{
			oAudioPlayer		= AudioPlayer.singleInstance;
			oSprites			= Sprites.SingleInstance;
			oConfig				= Configuration.SingleInstance;
			oScanner 			= new WorldScanningManager();
			oProjectileManager	= ProjectileManager.SingleInstance;
			oParticleManager    = ParticleManager.SingleInstance;
			oLevelManager       = LevelManager.SingleInstance;
			oHUDManager         = HUDManager.SingleInstance;
			oPlayer				= WorldQueryManager.SingleInstance.GetPlayerObject( "Player" );
			oEnemyManager		= EnemyManager.SingleInstance;
			oLadderManager		= HelicopterManager.SingleInstance;
			
			oPlayer.v2Size.x	= 14f;
			oPlayer.v2Size.y	= 7f;
			
		}
		
		/// <summary>
		/// Starts a new game. The sub in play counts as one life, so the reserves are one less than
		/// the total, and forcing Spawning repositions the sub and refills its air.
		/// </summary>
		public void Reset()
		{
			timeOnSurface = 0f;
			oPlayer.carryingDiver = false;
			oHUDManager.SetReserveSubs( oConfig.playerTotalLives - 1 );
			SetNewState( PlayerStateType.Spawning );
		}
		
		/// <summary>
		/// Returns false once the reserve count drops below zero, which marks game over; any other
		/// player state does nothing here.
		/// </summary>
		public bool Update()
		{
			switch( oPlayer.eState )
			{
			case PlayerStateType.Spawning: StateSpawning();
				break;
			case PlayerStateType.Normal: StateNormal();
				break;
			}
			
			return oHUDManager.NumberOfReserveSubs > -1;
		}
		
		// State Functions
		
		private void StateSpawning()
		{
			AnimateBlinkingLights();
			UpdateMovement();
			HandleAirUseOrRefill();
			
			// internal timer
			oPlayer.stateTimer += Time.deltaTime * 1;
			// A flash step happens once per 0.15 s of accumulated time; any overshoot is dropped
			// when the timer is cleared.
			if( oPlayer.stateTimer < 0.15f ){ return; }
			oPlayer.stateTimer = 0f;
			
			// flash player
			oPlayer.spawnFlashCount++;
			// Steps 1 to 3 keep the sub hidden, because SetNewState disabled the renderer. After
			// that, even counts show it and odd counts hide it. At count 12 it switches to Normal,
			// so spawning lasts about 12 × 0.15 = 1.8 s, during which the sub can move and uses
			// air but cannot shoot or collide.
			if( oPlayer.spawnFlashCount > 3 )
			{ oPlayer.renderer.enabled = oPlayer.spawnFlashCount%2 == 0; }
			
			// go normal
			if( oPlayer.spawnFlashCount > (3+8) 
			   ){ SetNewState( PlayerStateType.Normal ); return; }
		}
		
		private void StateNormal()
		{
			UpdateMovement();
			UpdateAttack();
			
			AnimateBlinkingLights();
			HandleAirUseOrRefill();
			HandleCollisionsWithEnemies();
			HandleTakingDiverToSafety();
			TrackTimeSpentOnSurface();
		}
		
		// Private Functions
		
		private void AnimateBlinkingLights()
		{
			// frame cycles through [0, 2), so (int)frame is 0 or 1 and picks one of the two
			// sprites for each facing.
			oPlayer.frame += oConfig.playerAnimSpeed*Time.deltaTime;
			if( oPlayer.frame > 1.999f ){ oPlayer.frame = 0f; }
			UpdateImage();
		}
		
		private void UpdateMovement()
		{
			// The horizontal and vertical axes are handled separately, so diagonals work; left
			// beats right and up beats down when both are held. x is clamped to ±114 and y to
			// [-40, 48]. The top of 48 is exactly the surface height in HandleAirUseOrRefill. The
			// transform is updated only on an axis that moved.
			if( RequestMoveLeft() )
			{
				oPlayer.v2Position.x -= Configuration.SingleInstance.playerMovementSpeed*Time.deltaTime;
				if( oPlayer.v2Position.x < -(128-14) )
				{ oPlayer.v2Position.x = -(128-14); }
				UpdatePlayerPositionByPixels();
				oPlayer.eFacing = FacingType.left;
			}
			else if( RequestMoveRight() )
			{
				oPlayer.v2Position.x += Configuration.SingleInstance.playerMovementSpeed*Time.deltaTime;
				if( oPlayer.v2Position.x > (128-14) )
				{ oPlayer.v2Position.x = (128-14); }
				UpdatePlayerPositionByPixels();
				oPlayer.eFacing = FacingType.right;
			}
			
			if( RequestMoveUp() )
			{
				oPlayer.v2Position.y += Configuration.SingleInstance.playerMovementSpeed*Time.deltaTime;
				if( oPlayer.v2Position.y > (50-2f) )
				{ oPlayer.v2Position.y = (50-2f); }
				UpdatePlayerPositionByPixels();
			}
			else if( RequestMoveDown() )
			{
				oPlayer.v2Position.y -= Configuration.SingleInstance.playerMovementSpeed*Time.deltaTime;
				if( oPlayer.v2Position.y < -(38f+2f) )
				{ oPlayer.v2Position.y = -(38f+2f); }
				UpdatePlayerPositionByPixels();
			}
		}
		
		/// <summary>
		/// Holding the fire input shoots again every time the cooldown ends. The cooldown starts
		/// only when a projectile was actually launched, so with an empty pool the request is
		/// simply retried next frame.
		/// </summary>
		private void UpdateAttack()
		{
			// attacking timer
			if( oPlayer.attackTimer > 0 ){ oPlayer.attackTimer -= 1*Time.deltaTime; return; }
			
			// request to attack
			if( !RequestedAttack() ){ return; }
			
			// The cast of eFacing gives the sign of the horizontal speed, and ProjectileManager
			// picks the bullet sprite from that sign.
			Vector3 v3Position = oPlayer.v2Position;
			Vector3 v3Velocity;
				v3Velocity.x = (int)oPlayer.eFacing*Configuration.SingleInstance.PlayerProjectileSpeed;
				v3Velocity.y = 0;
				v3Velocity.z = 0;
			
			
			if( oProjectileManager.LaunchPlayerProjectile
			   	 ( oPlayer.eCurProjectileType, v3Position, v3Velocity )
			  ){
				// The delay is stored in hundredths of a second; for example, 25 gives a 0.25 s
				// cooldown.
				oPlayer.attackTimer = Configuration.SingleInstance.PlayerShootingDelay/100f;
			}
		}

		/// <summary>
		/// Any keyboard key or InControl gamepad input is enough on its own.
		/// </summary>
		private bool RequestMoveLeft()
		{
			if( Input.GetKey( KeyCode.A )					){ return true; }
			if( Input.GetKey( KeyCode.LeftArrow 	)		){ return true; }
			if( InControl.InputManager.ActiveDevice.DPadLeft){ return true; }
			if( InControl.InputManager.ActiveDevice.DPadX   < 0f	 ){ return true; }
			if( InControl.InputManager.ActiveDevice.LeftStickLeft ){ return true; }
				return false;
		}
		
		private bool RequestMoveRight()
		{
			if( Input.GetKey( KeyCode.D )					){ return true; }
			if( Input.GetKey( KeyCode.RightArrow 	)		){ return true; }
			if( InControl.InputManager.ActiveDevice.DPadRight)	   { return true; }
			if( InControl.InputManager.ActiveDevice.DPadX   > 0f  ){ return true; }
			if( InControl.InputManager.ActiveDevice.LeftStickRight){ return true; }
				return false;
		}
		
		private bool RequestMoveUp()
		{
			if( Input.GetKey( KeyCode.W )					){ return true; }
			if( Input.GetKey( KeyCode.UpArrow 		)		){ return true; }
			if( InControl.InputManager.ActiveDevice.DPadUp){ return true; }
			if( InControl.InputManager.ActiveDevice.DPadY   > 0f	 ){ return true; }
			if( InControl.InputManager.ActiveDevice.LeftStickUp){ return true; }
				return false;
		}
		
		private bool RequestMoveDown()
		{
			if( Input.GetKey( KeyCode.S )					){ return true; }
			if( Input.GetKey( KeyCode.DownArrow 	)		){ return true; }
			if( InControl.InputManager.ActiveDevice.DPadDown	   ){ return true; }
			if( InControl.InputManager.ActiveDevice.DPadY   < 0f  ){ return true; }
			if( InControl.InputManager.ActiveDevice.LeftStickDown){ return true; }
				return false;
		}
		
		private bool RequestedAttack()
		{
			if( Input.GetKey( KeyCode.X 			)		){ return true; }
			if( Input.GetKey( KeyCode.Return 		)		){ return true; }
			if( Input.GetKey( KeyCode.Space 		)		){ return true; }
			if( InControl.InputManager.ActiveDevice.Action1 ){ return true; }
			if( InControl.InputManager.ActiveDevice.Action3 ){ return true; }
				return false;
		}

		/// <summary>
		/// For Spawning, health becomes 1, so one hit destroys the sub. The start position is
		/// (-110, 2), and the carry flag, the air timer and the HUD air are all refilled or
		/// cleared. UpdateImage runs before the renderer is hidden because it only changes the
		/// sprite while the renderer is enabled.
		/// </summary>
		private void SetNewState( PlayerStateType eNewState )
		{
			switch( eNewState )
			{
			case PlayerStateType.Spawning:
				oPlayer.health = 1;
				oPlayer.frame = 0;
			    oPlayer.eFacing = FacingType.right;
				oPlayer.stateTimer = 0;
				oPlayer.spawnFlashCount = 0;
				oPlayer.v2Position.x = -(128-18);
				oPlayer.v2Position.y = -16 + (18)*1;
				UpdatePlayerPositionByPixels();
				UpdateImage();
				oPlayer.renderer.enabled = false;
				oPlayer.carryingDiver = false;
				oPlayer.airUseTimer = 0f;
				oHUDManager.RefillAllAir();
				break;
			case PlayerStateType.Normal:
				oPlayer.renderer.enabled = true;
				break;
			}// switch
			
			oPlayer.eState = eNewState;
		}
		
		/// <summary>
		/// Only x is truncated to a whole number; y keeps its fraction.
		/// </summary>
		private void UpdatePlayerPositionByPixels()
		{
			Vector2 pos = oPlayer.v2Position;
				pos.x = (int)pos.x;
			oPlayer.transform.position = pos;
		}
		
		/// <summary>
		/// Facing left uses sprites 0–1 and facing right uses 2–3. Example: facing right with frame
		/// 1.6 gives index 3.
		/// </summary>
		private void UpdateImage()
		{
			//4 images: 2 for facing left, 2 for facing right
			int frame = 0;
			switch( oPlayer.eFacing )
			{
			case FacingType.left:
				frame = (int)oPlayer.frame;
				break;
			case FacingType.right:
				frame = 2 + (int)oPlayer.frame;
				break;
			}
			
			if( oPlayer.renderer.enabled )
			{ oPlayer.renderer.sprite = oSprites.Player[frame]; }
		}
		
		/// <summary>
		/// A rescue needs all three: y of at least 47, a diver aboard, and a ladder overlapping a
		/// 24x8 box at the player's position. It scores 5000 and frees the carry slot for the next
		/// diver.
		/// </summary>
		private void HandleTakingDiverToSafety()
		{
			// if not at the top
			if( oPlayer.v2Position.y < (50-3) ){ return; }
			
			// if not carrying a diver
			if( !oPlayer.carryingDiver ){ return; }
			
			// if the ladder is out
			Vector2 v2Size;
				v2Size.x 	= 24;
				v2Size.y 	= 8;
			if( !oScanner.CheckForLadder( oPlayer.v2Position, v2Size
			   ).isDetected ){ return; }
			
			// rescue the diver
			oAudioPlayer.PlayHighPrioritySound( SoundType.Gameplay_rescueDiver, 0f, 1f );
			oLadderManager.PullDiverUp();
			oLevelManager.DecrementDiversToBeSavedCount();
			oHUDManager.AddScore( 5000 );
			oPlayer.carryingDiver = false;
		}

		/// <summary>
		/// Air refills only at y 48 or higher, which is the movement clamp at the top, so the sub
		/// must be fully surfaced. Going under clears the flag, so the first refill on the next
		/// surfacing plays its sound.
		/// </summary>
		private void HandleAirUseOrRefill()
		{
			if( oPlayer.v2Position.y >= 48 // at the surface
			  ){ RefillAir(); }	
			else
			{ UseAir(); RefillingAirLastFrame = false; }	
		}
		
		/// <summary>
		/// The timer grows by PlayerAirUseSpeed per second, and each 5 units removes 1 air.
		/// Example: a speed of 10 costs 1 air every 0.5 s. Reaching zero air destroys the sub
		/// through DamagePlayer.
		/// </summary>
		private void UseAir()
		{
			oPlayer.airUseTimer += oConfig.PlayerAirUseSpeed * Time.deltaTime;
			if( oPlayer.airUseTimer < 5 ){ return; }
			oHUDManager.RemoveAir( 1 );
			oPlayer.airUseTimer = 0f;
			
			// check to see if player ran out of air
			if( oHUDManager.AirSupply > 0 ){ return; }
			
			DamagePlayer( 100, false );
		}
		
		/// <summary>
		/// Refills five times faster than air is used. It stops once the supply is above 99. The
		/// sound plays when the supply is a multiple of 20 before adding, or on the first refill
		/// step after surfacing.
		/// </summary>
		private void RefillAir()
		{
			if( oHUDManager.AirSupply > 99 ){ return; } // already full... don't bother
				
			oPlayer.airUseTimer += 5f * oConfig.PlayerAirUseSpeed * Time.deltaTime;
			if( oPlayer.airUseTimer < 5 ){ return; }
			
			if(   (oHUDManager.AirSupply%20) == 0 // play sound every 20 number or so 
			   || !RefillingAirLastFrame ){ // also play it for the first refill
				oAudioPlayer.PlayHighPrioritySound( 
					SoundType.Gameplay_RefillAir, 0.0f, 1f );
			}
			
			oHUDManager.AddAir( 1 );
			oPlayer.airUseTimer = 0f;
			RefillingAirLastFrame = true;
		}

		/// <summary>
		/// Contact destroys both sides: the enemy takes 100 damage and so does the player.
		/// </summary>
		private void HandleCollisionsWithEnemies()
		{
			ScanResultInfo sri = oScanner.CheckForEnemy
				(	oPlayer.v2Position,
					oPlayer.v2Size 	);
			
			if( !sri.isDetected ){ return; }
			
			oAudioPlayer.PlayHighPrioritySound( SoundType.Gameplay_PlayerEnemyCollide, 0f, 1f );
			oEnemyManager.DamageEnemy( sri.TargetTransformID, 100, true );
			DamagePlayer( 100, true );
		}

		/// <summary>
		/// Counts from y 45 upward, slightly below the surface line of 48, and
		/// PlayerSurfacedTooLong compares the total against the configured limit.
		/// </summary>
		private void TrackTimeSpentOnSurface()
		{
			if( oPlayer.v2Position.y < (50-5) ){ timeOnSurface = 0; return; }
			timeOnSurface += 1*Time.deltaTime;
		 }
	}
}
