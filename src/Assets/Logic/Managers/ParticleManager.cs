/*
 * Pools particle sprites found in the scene and animates them. Init collects the explosion and hit
 * particle objects and deactivates them. CreateParticle and CreateParticleExplosion claim inactive
 * particles of the requested type, and Update moves each active particle every frame. A moving
 * particle drifts, spins, and fades from white through yellow and red to black, then returns to
 * the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Logic.Utility;
using Assets.Logic.GameObjects;
using Assets.Logic.Enums;

namespace Assets.Logic.Managers
{
	public class ParticleManager
	{
		static ParticleManager singleInstance;

		/// <summary>
		/// Resolved when the manager is constructed.
		/// </summary>
		private WorldQueryManager oWQM = WorldQueryManager.SingleInstance;
		
		public List<ParticleObject> olParticles;
		
		// Constructor
		public ParticleManager()
		{
		
		}
		
		// Init
		public void Init()
		{
			// Finds the pooled objects by their two scene names, then deactivates them all through
			// Reset.
			this.olParticles = this.oWQM.GetParticleObjectsList( "ExplosionParticles", "HitParticles" );
			this.Reset();
		}
		
		public void Reset()
		{
			for ( int i = 0; i < this.olParticles.Count; i++ )
			{
				this.olParticles[ i ].eState = ParticleStateType.Inactive;
				this.olParticles[ i ].gameObject.SetActive( false );
			}
		}
		
		public void Update()
		{
			// Skips work until Init has filled the pool.
			if ( this.olParticles == null )
			{
				return;
			}
			
			for ( int i = 0; i < olParticles.Count; i++ )
			{
				ParticleStateType eState = this.olParticles[ i ].eState;
				switch( eState )
				{
					case ParticleStateType.Moving:
						this.StateParticleMoving( this.olParticles[ i ] );
					break;
				}
			}
		}
		
		// --------------State Functions START----------------------
		
		public void CreateParticle( ParticleType eType, Vector3 v3InitialPosition, Vector3 v3Velocity )
		{
			// When no inactive particle of this type is left, the request is dropped.
			int index = this.GetIndexOfInactiveParticle( eType );
			if ( index == -1 )
			{
				return;
			}
			
			olParticles[ index ].v3Velocity = v3Velocity;
			olParticles[ index ].gameObject.SetActive( true );
			olParticles[ index ].transform.position = v3InitialPosition;
			olParticles[ index ].color.r = 1f;
			olParticles[ index ].color.g = 1f;
			olParticles[ index ].color.b = 1f;
			olParticles[ index ].color.a = 1f;
			olParticles[ index ].renderer.color = olParticles[ index ].color;
			olParticles[ index ].eState = ParticleStateType.Moving;
		}
		
		/// <summary>
		/// Vector2 values convert to Vector3 with z = 0. For Explosion, each count emits three
		/// particles: one Explosion at up to 100 per axis, one Hit up to 70 and one Hit up to 35.
		/// Any other type emits only the slow Hit.
		/// </summary>
		public void CreateParticleExplosion(ParticleType eType, Vector2 v2InitialPosition, int ParticleCount)
		{
			for (int i = 0; i < ParticleCount; i++)
			{
				Vector2 v2Velocity = new Vector2();
				if (eType == ParticleType.Explosion)
				{
					v2Velocity.x = Random.Range(-1f, 1f) * 100f;
					v2Velocity.y = Random.Range(-1f, 1f) * 100f;
					this.CreateParticle(ParticleType.Explosion, v2InitialPosition, v2Velocity);
									   
					v2Velocity.x = Random.Range(-1f, 1f) * 70f;
					v2Velocity.y = Random.Range(-1f, 1f) * 70f;
					this.CreateParticle(ParticleType.Hit, v2InitialPosition, v2Velocity);
				}
				
				v2Velocity.x = Random.Range( -1f, 1f ) * 35f;
				v2Velocity.y = Random.Range( -1f, 1f ) * 35f;
				this.CreateParticle( ParticleType.Hit, v2InitialPosition, v2Velocity );
			}
		}
		
		private void StateParticleMoving( ParticleObject oParticle )
		{
			oParticle.transform.position += ( oParticle.v3Velocity * Time.deltaTime );
			// The spin rate is re-rolled each frame, from 0 to 1024 degrees per second about z.
			oParticle.transform.Rotate( 0f, 0f, ( Random.Range( 0f, 1024f ) * Time.deltaTime ) );
			
			// Check if particle has hit the ground
			if ( oParticle.transform.position.y < -46f )
			{
				// Below y = -46 a particle is freed at once, without finishing its fade.
				this.DeactivateParticle( oParticle );
				return;
			}
			
			// Apply force x
			if ( oParticle.v3Velocity.x > 0f )
			{
				// Each axis slows by 4 per second toward zero, clamped so it never flips sign; a
				// speed of 100 loses only about 2.5 over the fade.
				oParticle.v3Velocity.x -= ( 4f * Time.deltaTime );
				if ( oParticle.v3Velocity.x < 0f )
				{
					oParticle.v3Velocity.x = 0f;
				}
			}
			else if ( oParticle.v3Velocity.x < 0f )
			{
				oParticle.v3Velocity.x += ( 4f * Time.deltaTime );
				if ( oParticle.v3Velocity.x > 0f )
				{
					oParticle.v3Velocity.x = 0f;
				}
			}
			
			// Apply force y
			if ( oParticle.v3Velocity.y > 0f )
			{
				oParticle.v3Velocity.y -= ( 4f * Time.deltaTime );
				if ( oParticle.v3Velocity.y < 0f )
				{
					oParticle.v3Velocity.y = 0f;
				}
			}
			else if ( oParticle.v3Velocity.y < 0f )
			{
				oParticle.v3Velocity.y += ( 4f * Time.deltaTime );
				if ( oParticle.v3Velocity.y > 0f )
				{
					oParticle.v3Velocity.y = 0f;
				}
			}
			
			// Apply fading to last value in list
			if ( oParticle.color.b > 0f )
			{
				// Blue fades first at 6 per second, then green at 5, then red at 4. That gives
				// white, yellow, red, black over about 1/6 + 0.2 + 0.25 ≈ 0.62 seconds, while
				// alpha stays 1.
				oParticle.color.b -= ( 6f * Time.deltaTime );
				if ( oParticle.color.b < 0f )
				{
					oParticle.color.b = 0f;
				}
			}
			else if ( oParticle.color.g > 0f )
			{
				oParticle.color.g -= ( 5f * Time.deltaTime );
				if ( oParticle.color.g < 0f )
				{
					oParticle.color.g = 0f;
				}
			}
			else
			{
				oParticle.color.r -= ( 4f * Time.deltaTime );
				if ( oParticle.color.r < 0f )
				{
					oParticle.color.r = 0f;
				}
			}
			
			oParticle.renderer.color = oParticle.color;
			
			// Check if particle is done moving, then deactivate
			if ( oParticle.color.r <= 0f )
			{
				// Red reaches zero only after blue and green, so this frees the particle at the
				// end of the full fade.
				this.DeactivateParticle( oParticle );
			}
		}
		
		// --------------State Functions END----------------------
		
		private int GetIndexOfInactiveParticle( ParticleType eType )
		{
			// Linear scan that returns the first inactive particle of the type, or -1.
			int index = -1;
			for ( int i = 0; i < this.olParticles.Count; i++ )
			{
				if ( this.olParticles[ i ].eState == ParticleStateType.Inactive && 
					 this.olParticles[ i ].eType == eType )
				{
					index = i;
					break;
				}
			}
			
			return index;
		}
		
		/// <summary>
		/// Sets state and active flag together so GetIndexOfInactiveParticle can reuse the
		/// particle.
		/// </summary>
		private void DeactivateParticle( ParticleObject oParticle )
		{
			oParticle.eState = ParticleStateType.Inactive;
			oParticle.gameObject.SetActive( false );
		}
		
		public static ParticleManager SingleInstance
		{
			get
			{
				if (singleInstance == null)
				{
					singleInstance = new ParticleManager();
				}
				
				return singleInstance;
			}
		}
	}
}
