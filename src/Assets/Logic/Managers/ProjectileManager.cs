/*
 * Runs two fixed pools of projectiles, one for the player and one for enemies, taken from the
 * scene by container name in Init. Projectiles are never created or destroyed: the Launch methods
 * turn an inactive one on, and the deactivate methods turn it off again. Each Update checks every
 * Moving projectile for a hit through a WorldScanningManager, then moves it horizontally by its
 * velocity. A projectile goes back to the pool on a hit or when x passes ±125; player hits on
 * enemy subs go to EnemyManager, and enemy hits go to PlayerManager.DamagePlayer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Logic.GameObjects;
using Assets.Logic.Utility;
using Assets.Logic.Enums;
using Assets.Logic.InSceneSingletons;

namespace Assets.Logic.Managers
{
	public class ProjectileManager
	{
		// Instance (self) info
		static private ProjectileManager singleInstance;
		/// <summary>
		/// Created lazily on first access; Init must run before Update or any Launch call.
		/// </summary>
		static public ProjectileManager SingleInstance
		{ 
			get{ if( singleInstance == null ){ singleInstance = new ProjectileManager(); }
				return singleInstance; }
		}
		
		// Internal Variables:
			// Constants
			private AudioPlayer oAudioPlayer;
			private WorldQueryManager oWQM;
			private WorldScanningManager oScanner;
			private ParticleManager oParticleManager;
			private PlayerManager oPlayerManager;
			private Sprites oSprites;

			
		// Public Variables and Methods	
			public List<PlayerProjectileObject> olPlayerProjectiles;
			/// <summary>
			/// Each object's eType is read as it stands and never assigned in this class, so a
			/// launch of a given type can only use the objects of that type.
			/// </summary>
			public List<EnemyProjectileObject> olEnemyProjectiles;
		
		/// <summary>
		/// Fetches PlayerManager.SingleInstance, which creates it if it does not exist yet; its own
		/// Init is separate.
		/// </summary>
		public void Init()
		{
			//world refs
			oAudioPlayer	= AudioPlayer.singleInstance;
			oWQM			= WorldQueryManager.SingleInstance;
			oScanner		= new WorldScanningManager();
				oParticleManager= ParticleManager.SingleInstance;
				oPlayerManager	= PlayerManager.SingleInstance;
				oSprites		= Sprites.SingleInstance;
			
			InitPlayerProjectiles();
			InitEnemyProjectiles();
		}
		
		/// <summary>
		/// Sends every projectile back to its pool, for example between games.
		/// </summary>
		public void Reset()
		{
			for( int i=0; i<olPlayerProjectiles.Count; i++ )
			{ DeactivatePlayerProjectile( olPlayerProjectiles[i] ); }
				
			for( int i=0; i<olEnemyProjectiles.Count; i++ )
			{ DeactivateEnemyProjectile( olEnemyProjectiles[i] ); }
		}
		
		public void Update()
		{
			UpdatePlayerProjectiles();
			UpdateEnemyProjectiles();
		}
		
		/// <summary>
		/// Returns false, with no sound, when every projectile of this type is in flight;
		/// PlayerManager starts its cooldown only on true. Leftward velocity picks sprite 0, and
		/// anything else, including zero, picks sprite 1.
		/// </summary>
		public bool LaunchPlayerProjectile( ProjectileType eType, Vector2 v2Position, Vector2 v2Velocity )
		{
			int index = GetIndexOfInactivePlayerProjectile( eType );
			if( index == -1 ){ return false; }
			
			oAudioPlayer.PlayHighPrioritySound( SoundType.Gameplay_PlayerShoot, 0f, 1f );
			
			olPlayerProjectiles[index].v2Position = v2Position;
			olPlayerProjectiles[index].v2Velocity = v2Velocity;
			
			olPlayerProjectiles[index].v2Size.x = 8;
			olPlayerProjectiles[index].v2Size.y = 8;
			olPlayerProjectiles[index].eState = ProjectileStateType.Moving;
			// The transform gets the unrounded position here; the first update rounds it.
			olPlayerProjectiles[index].transform.position = v2Position;
			olPlayerProjectiles[index].renderer.sprite = ( v2Velocity.x < 0 ) ? 
				oSprites.PlayerBullet[0] : oSprites.PlayerBullet[1];
			olPlayerProjectiles[index].gameObject.SetActive( true );
			
			return true;
		}
		
		/// <summary>
		/// The enemy collision box is a thin 6 by 0.2 line, and its launch sound uses the
		/// low-priority call, unlike the player's shot.
		/// </summary>
		public bool LaunchEnemyProjectile( ProjectileType eType, Vector2 v2Position, Vector2 v2Velocity )
		{
			int index = GetIndexOfInactiveEnemyProjectile( eType );
			if( index == -1 ){ return false; }
			
			oAudioPlayer.PlayLowPrioritySound( SoundType.Gameplay_EnemyShoot, 1.0f );
			
			olEnemyProjectiles[index].v2Position = v2Position;
			olEnemyProjectiles[index].v2Velocity = v2Velocity;
			
			olEnemyProjectiles[index].v2Size.x = 6;
			olEnemyProjectiles[index].v2Size.y = 0.2f;
			olEnemyProjectiles[index].eState = ProjectileStateType.Moving;
			olEnemyProjectiles[index].transform.position = v2Position;
			olEnemyProjectiles[index].renderer.sprite = ( v2Velocity.x < 0 ) ? 
				oSprites.EnemyBullet[0] : oSprites.EnemyBullet[1];
			olEnemyProjectiles[index].gameObject.SetActive( true );
			
			return true;
		}
		
		// Private Functions
		
		private void UpdatePlayerProjectiles()
		{
			// requires at least 1 for the system to work
			if( olPlayerProjectiles.Count < 1 ){ return; }
			
			ProjectileStateType projState;
			
			// Only Moving projectiles are processed; Inactive ones are skipped.
			for( int i=0; i<olPlayerProjectiles.Count; i++ )
			{
				// for each player projectile, call its state function
				projState = olPlayerProjectiles[i].eState;
				switch( projState ) 
				{
				case ProjectileStateType.Moving: StatePlayerProjectileMoving( olPlayerProjectiles[i] );
					break;
				}// switch
			}// next
		}
		
		private void UpdateEnemyProjectiles()
		{
			// requires at least 1 for the system to work
			if( olEnemyProjectiles.Count < 1 ){ return; }
			
			ProjectileStateType projState;
			
			for( int i=0; i<olEnemyProjectiles.Count; i++ )
			{
				// for each enemy projectile, call its state function
				projState = olEnemyProjectiles[i].eState;
				switch( projState ) 
				{
				case ProjectileStateType.Moving: StateEnemyProjectileMoving( olEnemyProjectiles[i] );
					break;
				}// switch
			}// next
		}
		
		/// <summary>
		/// The hit test uses the position from before this frame's move. Any detected object stops
		/// the bullet, but only an EnemySub takes damage, 1 point per bullet.
		/// </summary>
		private void StatePlayerProjectileMoving( PlayerProjectileObject oProjectile )
		{
			// check for collisions
			ScanResultInfo sri = oScanner.CheckForEnemy( oProjectile.v2Position, oProjectile.v2Size );
			if( sri.isDetected ) // projectile hit something
			{
				// spawn hit particles at the projectile's position
				oParticleManager.CreateParticleExplosion(
					ParticleType.Hit, oProjectile.v2Position, 3 );
				
				// deactivate projectile
				DeactivatePlayerProjectile( oProjectile );
				
				// damage the enemy if the object is an enemy sub
				if( sri.eType == WorldObjectType.EnemySub )
				{
					EnemyManager.SingleInstance.DamageEnemy(
						sri.oTargetTransform.GetInstanceID(), 1, false ); //damage enemy
				}
				
				return;
			}
			
			// move the projectile
			oProjectile.v2Position += oProjectile.v2Velocity*Time.deltaTime;
			UpdatePlayerProjectilePositionByPixels( oProjectile );
			
			// if out of bounds
			if( oProjectile.v2Position.x > (122+3) )
			{ DeactivatePlayerProjectile( oProjectile ); }
			else if( oProjectile.v2Position.x < (-(122+3)) )
			{ DeactivatePlayerProjectile( oProjectile ); }
		}
		
		private void StateEnemyProjectileMoving( EnemyProjectileObject oProjectile )
		{
			
			// Here the result is tested by its object type rather than by isDetected.
			if( oScanner.CheckForPlayer( oProjectile.v2Position, oProjectile.v2Size
			   		 ).eType == WorldObjectType.Player )
			{
				// spawn hit particles at the projectile's position
				oParticleManager.CreateParticleExplosion(
					ParticleType.Hit, oProjectile.v2Position, 3 );
				
				DeactivateEnemyProjectile( oProjectile );
				// One point of damage destroys a sub that has health 1. The player ignores the hit
				// unless it is in Normal state, but the bullet is spent anyway.
				oPlayerManager.DamagePlayer( 1, false ); //damage player
				return;
			}
			
			// move
			oProjectile.v2Position += oProjectile.v2Velocity*Time.deltaTime;
			UpdateEnemyProjectilePositionByPixels( oProjectile );
			
			if( oProjectile.v2Position.x > (122+3) )
			{ DeactivateEnemyProjectile( oProjectile ); }
			else if( oProjectile.v2Position.x < (-(122+3)) )
			{ DeactivateEnemyProjectile( oProjectile ); }
		}
		
		/// <summary>
		/// Every pooled projectile starts Inactive and hidden. An empty container leaves the pool
		/// empty, so every launch returns false.
		/// </summary>
		private void InitPlayerProjectiles()
		{
			olPlayerProjectiles = oWQM.GetPlayerProjectileObjectsList( "PlayerProjectiles" );
			if( olPlayerProjectiles.Count < 1 ){ return; } // insufficient amount
			
			for( int i=0; i<olPlayerProjectiles.Count; i++ )
			{
				olPlayerProjectiles[i].eState = ProjectileStateType.Inactive;
				olPlayerProjectiles[i].gameObject.SetActive( false );
			}
		}
		
		private void InitEnemyProjectiles()
		{
			olEnemyProjectiles = oWQM.GetEnemyProjectileObjectsList( "EnemyProjectilesContainer" );
			if( olEnemyProjectiles.Count < 1 ){ return; } // insufficient amount
			
			for( int i=0; i<olEnemyProjectiles.Count; i++ )
			{
				olEnemyProjectiles[i].eState = ProjectileStateType.Inactive;
				olEnemyProjectiles[i].gameObject.SetActive( false );
			}
		}
		
		private void SetNewPlayerProjectileState( 
			PlayerProjectileObject oProjectile, ProjectileStateType eNewState 				)
		{
			// only one state for now... nothing fancy :B
			oProjectile.eState = eNewState;
		}
		
		private void SetNewEnemyProjectileState( 
			EnemyProjectileObject oProjectile, ProjectileStateType eNewState 				)
		{
			// only one state for now... nothing fancy :B
			oProjectile.eState = eNewState;
		}
		
		/// <summary>
		/// Both axes are truncated toward zero, for example -3.7 becomes -3; the player only
		/// truncates x.
		/// </summary>
		private void UpdatePlayerProjectilePositionByPixels( PlayerProjectileObject oProjectile )
		{	
			Vector2 pos = oProjectile.v2Position;
				pos.x = (int)pos.x;
				pos.y = (int)pos.y;
			oProjectile.transform.position = pos;
		}
		
		private void UpdateEnemyProjectilePositionByPixels( EnemyProjectileObject oProjectile )
		{	
			Vector2 pos = oProjectile.v2Position;
				pos.x = (int)pos.x;
				pos.y = (int)pos.y;
			oProjectile.transform.position = pos;
		}
		
		/// <summary>
		/// Returns the first free projectile of the matching type in list order, or -1 when none is
		/// free.
		/// </summary>
		private int GetIndexOfInactivePlayerProjectile( ProjectileType eType )
		{
			int index = -1;
			
			for( int i=0; i<olPlayerProjectiles.Count; i++ ) //iterate
			{
				// if it's the correct projectile type and it's not active
				if( 	 olPlayerProjectiles[i].eType == eType 
					 &&	(olPlayerProjectiles[i].eState == ProjectileStateType.Inactive ) )
				{ index = i; break; }
			}
			
			return index;
		}
		
		private int GetIndexOfInactiveEnemyProjectile( ProjectileType eType )
		{
			int index = -1;
			
			for( int i=0; i<olEnemyProjectiles.Count; i++ ) //iterate
			{
				// if it's the correct projectile type and it's not active
				if( 	 olEnemyProjectiles[i].eType == eType 
					 &&	(olEnemyProjectiles[i].eState == ProjectileStateType.Inactive ) )
				{ index = i; break; }
			}
			
			return index;
		}
		
		/// <summary>
		/// eState and the active flag are changed together: the update loop reads eState, and the
		/// search for a free slot requires Inactive.
		/// </summary>
		private void DeactivatePlayerProjectile( PlayerProjectileObject oProjectile )
		{
			oProjectile.eState = ProjectileStateType.Inactive;
			oProjectile.gameObject.SetActive( false );
		}
		
		private void DeactivateEnemyProjectile( EnemyProjectileObject oProjectile )
		{
			oProjectile.eState = ProjectileStateType.Inactive;
			oProjectile.gameObject.SetActive( false );
		}
	}
}
