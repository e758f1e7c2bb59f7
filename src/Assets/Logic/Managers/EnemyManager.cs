using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.Logic.Enums;
using Assets.Logic.GameObjects;
using Assets.Logic.InSceneSingletons;
using Assets.Logic.Utility;

namespace Assets.Logic.Managers
{
// Controls the enemies of the game
public class EnemyManager {
	
// Private reference to the class
private static EnemyManager singleInstance;
	
private PlayerManager oPlayerManager = PlayerManager.SingleInstance;
private LevelManager oLevelManager = LevelManager.SingleInstance;

// List of enemy gameObjects.
public List<EnemyObject> olEnemies;

// Special enemy gameObject, kept apart from the enemies list.
private EnemyObject oSpecialEnemy;
	
// All enemies have a fire delay.  They only have one projectile so that
// they are easier to dodge.
// fire timer is easier to handle than a coroutine
private float EnemyFireDelay;
private float EnemyFireTimer;

// Instance of refernce objects.
private AudioPlayer oAudioPlayer;
private Configuration oConfig;
private Sprites oSprites;
private WorldQueryManager oWQM;
private ParticleManager oParticleManager;
private ProjectileManager oProjectileManager;
private DiverManager oDiverManager;
private HUDManager oHUDManager;
private DecorativeManager oDecorativeManager;
	

// Game flag returned by Update.
private bool enemiesHaveLanded;
	
// Index lookups for enemy animations.
private int[] AnimSharkSwimming = new int[]{0, 1, 2, 3, 2, 1};
	
	
public EnemyManager() {}
	
// World boilerplate
static EnemyManager() {}
public static EnemyManager SingleInstance {
    get {
        if (singleInstance == null) {
            singleInstance = new EnemyManager();
        }
        return singleInstance;
    }
}
	
// Returns if a special enemy is active on the screen
public bool IsSpecialEnemyActive() {
	// If the enemy is active, something else needs to happen.
	if (oSpecialEnemy.eState != EnemyStateType.Inactive) {
		return true;
	}
	
	// If the enemy is inactive, nothing has to happen.
	return false;
}

// Create an enemy from a given subset of parameters.
public bool CreateEnemy (EnemyType eType, EnemyStateType eState, FacingType eFacing, Vector2 v2Position, int laneID, bool isExtraFast = false) {
	// Find the index of an inactive enemy.
	int ndxInactive = GetIndexOfInactiveEnemy();
	if (ndxInactive < 0) return false;
	
	// Setup the enemy object.
	olEnemies[ndxInactive].eType = eType;
	olEnemies[ndxInactive].v2Position = v2Position;
	UpdateEnemyPositionByPixels(olEnemies[ndxInactive]);
	olEnemies[ndxInactive].shootTimer = 0;
	
	// Only non-special enemies get a lane ID.  Special enemies have
	// unlikely trajectories.
	olEnemies[ndxInactive].laneID = isExtraFast ? -1 : laneID;
	
	// Setup enemy information specific to the type of enemy.
	switch(eType) {
		case EnemyType.sub1:
			olEnemies[ndxInactive].isExtraFast = isExtraFast;
			olEnemies[ndxInactive].scoreValue = 1500;
			olEnemies[ndxInactive].health = 3;
			olEnemies[ndxInactive].eFacing = eFacing;
			break;
		case EnemyType.shark:
			olEnemies[ndxInactive].scoreValue = 750;
			olEnemies[ndxInactive].health = 2;
			olEnemies[ndxInactive].eFacing = eFacing;
			break;
		case EnemyType.jellyfish:
			olEnemies[ndxInactive].scoreValue = 250;
			olEnemies[ndxInactive].health = 1;
			olEnemies[ndxInactive].eFacing = eFacing;
			break;
		case EnemyType.stingray:
			olEnemies[ndxInactive].scoreValue = 500;
			olEnemies[ndxInactive].health = 1;
			olEnemies[ndxInactive].eFacing = eFacing;
			break;
	}
	
	// Set enemy state, which will kind of finish off the setup.
	SetNewEnemyState(olEnemies[ndxInactive], eState);
	
	// Make the enemy visible.  I think renders are on by default though.
	olEnemies[ndxInactive].gameObject.SetActive(true);
	
	// All done.
	return true;
}	

// Damages the enemy. 
public bool DamageEnemy (int TransformID, int damage, bool DelayExplosionSound) {
	// Setup convenience varaibles.

	int ndxEnemy = GetIndexOfEnemy(TransformID);
	if (ndxEnemy < 0) return false;
	if (IsAlive(olEnemies[ndxEnemy]) == false) return false;
	
	// Damage the enemy.
	olEnemies[ndxEnemy].health -= damage;
	if (olEnemies[ndxEnemy].health > 0) return false;
	
	// Play a sound.
	switch(olEnemies[ndxEnemy].eType) {
		case EnemyType.sub1:
			if (DelayExplosionSound)
				oAudioPlayer.PlayHighPrioritySound(SoundType.Gameplay_EnemyExplodes,0.2f);	
			else
				oAudioPlayer.PlayLowPrioritySound(SoundType.Gameplay_EnemyExplodes);	
			break;
		default:
			// seallife makes a diff sound
			if (DelayExplosionSound)
				oAudioPlayer.PlayHighPrioritySound(SoundType.Gameplay_SealifeKilled,0.2f);	
			else
				oAudioPlayer.PlayHighPrioritySound(SoundType.Gameplay_SealifeKilled);	
			
			// if shark, spawn shark parts
			if (olEnemies[ndxEnemy].eType == EnemyType.shark) {
				oDecorativeManager.CreateSharkpartExplosion(olEnemies[ndxEnemy].v2Position);	
			}
			break;
	}
	
	// Spawn a particle
	oParticleManager.CreateParticleExplosion(ParticleType.Explosion, olEnemies[ndxEnemy].transform.position, 16);

	// Increment the score.
	oHUDManager.AddScore(olEnemies[ndxEnemy].scoreValue);
	
	// Destroy the enemy.
	DeactivateEnemy(olEnemies[ndxEnemy]);
	
	// Decrement the enemy count of the level.
	int remainingEnemiesInBatch = LevelManager.SingleInstance.DecrementEnemyCount();
	
	
	// Also tell the divermanager something happened, maybe they should be
	// scared.  Or elated.
	oDiverManager.DangerHasBeenEliminated(TransformID);

	// Return code is no longer used.
	if (remainingEnemiesInBatch < 1) return true;
	
	IncreaseSpeedOfEnemyBatch(remainingEnemiesInBatch);

	// Return code is no longer used.
	return true;
}

// Used by the other enemy when its reducing its own range to fire at the player.
public float GetEnemyXVelocity (int TransformID) {
	// This. Function. Is. Ridiculous. Returns X-Velocity.
	int ndxEnemy = GetIndexOfEnemy (TransformID);
	if (ndxEnemy < 0) return 0;
	if (IsAlive(olEnemies[ndxEnemy]) == false) return 0;
	return olEnemies[ndxEnemy].v2Velocity.x;
}

// Reset the manager for a new level.
public void Reset() {
	// Loop each enemy in the batch.
	for (int ii = 0; ii < olEnemies.Count; ii++) {
		// Deactivate them.
		DeactivateEnemy(olEnemies[ii]);
	}

	// Shorten the fire delay as the level goes up.
	EnemyFireDelay = oLevelManager.GetCurrentPlayLevel() * 0.2f;
	EnemyFireDelay = oConfig.EnemyShootingDelay - EnemyFireDelay;
	EnemyFireTimer = EnemyFireDelay / 100;
	enemiesHaveLanded = false;

	// All done
	return;

}

// Initializes the manager.
public void Init() {
	// Get references to game objects.
	oAudioPlayer = AudioPlayer.singleInstance;
	oConfig = Configuration.SingleInstance;
	oSprites = Sprites.SingleInstance;
	oWQM = WorldQueryManager.SingleInstance;
	oParticleManager = ParticleManager.SingleInstance;
	oProjectileManager = ProjectileManager.SingleInstance;
	oDiverManager = DiverManager.SingleInstance;
	oHUDManager = HUDManager.SingleInstance;
	oDecorativeManager = DecorativeManager.SingleInstance;
	
	// Get lists of enemies.
	olEnemies = oWQM.GetEnemyObjectsList ("EnemiesContainer");
		
	// Setup each enemy to be inactive and hidden.
	// this is cheeseball
	for (int ii = 0; ii < olEnemies.Count; ii++) {
		olEnemies[ii].eState = EnemyStateType.Inactive;
		olEnemies[ii].gameObject.SetActive(false);
	}
	
	// Lookup the special enemy.
	oSpecialEnemy = oWQM.GetSpecialEnemyObject("EnemySpecial");
	
}
	
// Updates the manager every frame.
public bool Update() {
	// Update enemy fire timer.
	if (EnemyFireTimer > 0) EnemyFireTimer -= 1 * Time.deltaTime;
	
	// Update enemies based off of their type.
	UpdateEnemiesByType();
	
	// Return the inverse of enemies have landed game flag.
	return (enemiesHaveLanded == false);
}

// Split off the enemy state from the type.
private void UpdateEnemiesByType() {
	// Iterate the batch of enemies.
	for (int ii = 0; ii < olEnemies.Count; ii++) {
		// Skip inactive enemies.
		if (IsAlive (olEnemies[ii]) == false) continue;
		
		// Run the update based off of type.
		switch(olEnemies[ii].eType) {
			case EnemyType.sub1:
				EnemySubUpdate(olEnemies[ii]);
				break;
			case EnemyType.shark:
				EnemySharkUpdate(olEnemies[ii]);
				break;
			case EnemyType.jellyfish:
				EnemyJellyfishUpdate(olEnemies[ii]);
				break;
			case EnemyType.stingray:
				EnemyStingrayUpdate(olEnemies[ii]);
				break;
		}
	}
}

// Update enemy sub.
private void EnemySubUpdate(EnemyObject oEnemy) {

	// Run the state based off of type.
	switch(oEnemy.eState) {
		case EnemyStateType.MoveLeft:
			SubStateMoveLeft(oEnemy);
			break;
		case EnemyStateType.MoveRight:
			SubStateMoveRight(oEnemy);
			break;
	}
}

// Update enemy shark.
private void EnemySharkUpdate(EnemyObject oEnemy) {
	
	// Run the state based off of type.
	switch(oEnemy.eState) {
		case EnemyStateType.MoveLeft:
			SharkStateMoveLeft(oEnemy);
			break;
		case EnemyStateType.MoveRight:
			SharkStateMoveRight(oEnemy);
			break;
	}
}

// Update enemy jellyfish.
private void EnemyJellyfishUpdate(EnemyObject oEnemy) {
	
	// Run the state based off of type.
	switch(oEnemy.eState) {
		case EnemyStateType.MoveLeft:
			JellyfishStateMoveLeft(oEnemy);
			break;
		case EnemyStateType.MoveRight:
			JellyfishStateMoveRight(oEnemy);
			break;
	}
}

// Update enemy stingray.
private void EnemyStingrayUpdate(EnemyObject oEnemy) {
	
	// Run the state based off of type.
	switch(oEnemy.eState) {
		case EnemyStateType.MoveLeft:
			StingrayStateMoveLeft(oEnemy);
			break;
		case EnemyStateType.MoveRight:
			StingrayStateMoveRight(oEnemy);
			break;
	}
}

// Enemy sub in movement state left.
private void SubStateMoveLeft(EnemyObject oEnemy) {
	
	// Update animations.
	SubAnimateBlinkingLights(oEnemy);
	
	// If shooty, update shooty.
	HandleEnemySubShooting(oEnemy);
	
	// Update position.
	oEnemy.v2Position.x += oEnemy.v2Velocity.x * Time.deltaTime;
	UpdateEnemyPositionByPixels(oEnemy);

	// Kill the enemy if its x has reached the left limit.
	if (oEnemy.v2Position.x <= -16 * 9) {
		DeactivateEnemy(oEnemy);
	}
	
	return;
}

// Enemy sub in movement state right.
private void SubStateMoveRight(EnemyObject oEnemy) {
	
	// Update animations.
	SubAnimateBlinkingLights(oEnemy);
	
	// If shooty, update shooty.
	HandleEnemySubShooting(oEnemy);
	
	// Update position.

	oEnemy.v2Position.x += oEnemy.v2Velocity.x * Time.deltaTime;
	UpdateEnemyPositionByPixels(oEnemy);

	// Kill the enemy if its x has reached the right limit.
	if (oEnemy.v2Position.x >= 16 * 9) {
		DeactivateEnemy(oEnemy);
	}

	return;
}

// Enemy shark in movement state left.
private void SharkStateMoveLeft(EnemyObject oEnemy) {
	
	// Update animations.
	SharkAnimateSwimming(oEnemy);
	
	// Update position.
	oEnemy.v2Position.x += oEnemy.v2Velocity.x * Time.deltaTime;
	UpdateEnemyPositionByPixels(oEnemy);

	// Kill the enemy if its x has reached the left limit.
	if (oEnemy.v2Position.x <= -16 * 9) {
		DeactivateEnemy(oEnemy);
	}
	
	return;
}

// Enemy shark in movement state right.
private void SharkStateMoveRight(EnemyObject oEnemy) {
	
	// Update animations.
	SharkAnimateSwimming(oEnemy);
	
	// Update position.
	oEnemy.v2Position.x += oEnemy.v2Velocity.x * Time.deltaTime;
	UpdateEnemyPositionByPixels(oEnemy);

	// Kill the enemy if its x has reached the right limit.
	if (oEnemy.v2Position.x >= 16 * 9) {
		DeactivateEnemy(oEnemy);
	}

	return;
}

// Enemy jellyfish in movement state left.
private void JellyfishStateMoveLeft(EnemyObject oEnemy) {
	
	// Update animations.
	JellyfishAnimateSwimming(oEnemy);
	
	// Update position.
	oEnemy.v2Position.x += oEnemy.v2Velocity.x * Time.deltaTime;
	UpdateEnemyPositionByPixels(oEnemy);

	// Kill the enemy if its x has reached the left limit.
	if (oEnemy.v2Position.x <= -16 * 9) {
		DeactivateEnemy(oEnemy);
	}
	
	return;
}

// Enemy jellyfish in movement state right.
private void JellyfishStateMoveRight(EnemyObject oEnemy) {
	
	// Update animations.
	JellyfishAnimateSwimming(oEnemy);
	
	// Update position.
	oEnemy.v2Position.x += oEnemy.v2Velocity.x * Time.deltaTime;
	UpdateEnemyPositionByPixels(oEnemy);

	// Kill the enemy if its x has reached the right limit.
	if (oEnemy.v2Position.x >= 16 * 9) {
		DeactivateEnemy(oEnemy);
	}

	return;
}

// Enemy stingray in movement state left.
private void StingrayStateMoveLeft(EnemyObject oEnemy) {
	
	// Update animations.
	StingrayAnimateSwimming(oEnemy);
	
	// Update position.
	oEnemy.v2Position.x += oEnemy.v2Velocity.x * Time.deltaTime;
	UpdateEnemyPositionByPixels(oEnemy);

	// Kill the enemy if its x has reached the left limit.
	if (oEnemy.v2Position.x <= -16 * 9) {
		DeactivateEnemy(oEnemy);
	}
	
	return;
}

// Enemy stingray in movement state right.
private void StingrayStateMoveRight(EnemyObject oEnemy) {
	
	// Update animations.
	StingrayAnimateSwimming(oEnemy);
	
	// Update position.
	oEnemy.v2Position.x += oEnemy.v2Velocity.x * Time.deltaTime;
	UpdateEnemyPositionByPixels(oEnemy);

	// Kill the enemy if its x has reached the right limit.
	if (oEnemy.v2Position.x >= 16 * 9) {
		DeactivateEnemy(oEnemy);
	}

	return;
}

// Returns the index of the first inactive enemy found in the object pool.
private int GetIndexOfInactiveEnemy() {
	int ndx = -1;
	
	// Iterator the enemy batch.
	for (int ii = 0; ii < olEnemies.Count; ii++) {
		// Check for an inactive enemy.
		if (olEnemies[ii].eState == EnemyStateType.Inactive) {
			ndx = ii;
			break;
		}
	}
	
	// Return the index of an inactive enemy.
	return ndx;
}

// Sets the enemy position using integer pixel values.
private void UpdateEnemyPositionByPixels (EnemyObject oEnemy) {
	// Copy the object position.
	Vector2 v2Position = oEnemy.v2Position;
	
	// Discard precision.
	v2Position.x = (int)v2Position.x;
	v2Position.y = (int)v2Position.y;
	
	// Finally update the gameobject.
	oEnemy.transform.position = v2Position;
}

// Update the sub animation.
private void SubAnimateBlinkingLights (EnemyObject oEnemy) {
	// The configuration animation speed is used to map the index.
	oEnemy.frame += oConfig.EnemySubAnimSpeed * Time.deltaTime;
	
	// Wrap around after two frames.
	if (oEnemy.frame > 1.999f) oEnemy.frame = 0;
	
	// Update the visual.
	SubUpdateImage(oEnemy);
}

// Update the shark animation.
private void SharkAnimateSwimming (EnemyObject oEnemy) {
	// The configuration animation speed is used to map the index.
	oEnemy.frame += oConfig.EnemySharkAnimSpeed * Time.deltaTime;
	
	// Wrap around at the end of the animation lookup.
	if (oEnemy.frame >= AnimSharkSwimming.Length) oEnemy.frame = 0;
	
	// Update the visual.
	SharkUpdateImage(oEnemy);
}

// Update the jellyfish animation.
private void JellyfishAnimateSwimming (EnemyObject oEnemy) {
	// The configuration animation speed is used to map the index.
	oEnemy.frame += oConfig.EnemyJellyfishAnimSpeed * Time.deltaTime;
	
	// Wrap around after two frames.
	if (oEnemy.frame >= 1.999f) oEnemy.frame = 0;
	
	// Update the visual.
	JellyfishUpdateImage(oEnemy);
}

// Update the stingray animation.
private void StingrayAnimateSwimming (EnemyObject oEnemy) {
	// The configuration animation speed is used to map the index.
	oEnemy.frame += oConfig.EnemyJellyfishAnimSpeed * Time.deltaTime;
	
	// The jellyfish is using it because they both have a stride of 2
	if (oEnemy.frame >= 1.999f) oEnemy.frame = 0;
	
	// Update the visual.
	StingrayUpdateImage(oEnemy);
}

// Update the sub image.
private void SubUpdateImage (EnemyObject oEnemy) {
	int ndx = 0;

	// Gurps woooo!
	switch(oEnemy.eFacing) {
		case FacingType.left:
			ndx = (int)oEnemy.frame;
			break;
		case FacingType.right:
			ndx = 2 + (int)oEnemy.frame;
			break;
	}

	// It's important to only update the sprite when its visible or Unity
	// spawns a tiny sprite in the top left corner of the screen.
	// Is there another way to handle this?  It also seems to happen when
	// the sprite isn't actually visible.
	if (oEnemy.renderer.enabled) {	
		oEnemy.renderer.sprite = oSprites.EnemySub[ndx];
	}
}

// Update shark image.
private void SharkUpdateImage (EnemyObject oEnemy) {
	int ndx = 0;

	// Gurps woooo!
	switch(oEnemy.eFacing) {
		case FacingType.left:
			ndx = AnimSharkSwimming[(int)oEnemy.frame];
			break;
		case FacingType.right:
			ndx = 8 + AnimSharkSwimming[(int)oEnemy.frame];
			break;
	}

	// It's important to only update the sprite when its visible or Unity
	// spawns a tiny sprite in the top left corner of the screen.
	// Is there another way to handle this?  It also seems to happen when
	// the sprite isn't actually visible.
	if (oEnemy.renderer.enabled) {	
		oEnemy.renderer.sprite = oSprites.EnemyShark[ndx];
	}
}

// Update jellyfish image.
private void JellyfishUpdateImage (EnemyObject oEnemy) {
	int ndx = 0;

	// Gurps woooo!
	switch(oEnemy.eFacing) {
		case FacingType.left:
			ndx = (int)oEnemy.frame;
			break;
		case FacingType.right:
			ndx = 2 + (int)oEnemy.frame;
			break;
	}

	// It's important to only update the sprite when its visible or Unity
	// spawns a tiny sprite in the top left corner of the screen.
	// Is there another way to handle this?  It also seems to happen when
	// the sprite isn't actually visible.
	if (oEnemy.renderer.enabled) {	
		oEnemy.renderer.sprite = oSprites.EnemyJellyfish[ndx];
	}
}

// Update stingray image.
private void StingrayUpdateImage (EnemyObject oEnemy) {
	int ndx = 0;

	// Gurps woooo!
	switch(oEnemy.eFacing) {
		case FacingType.left:
			ndx = (int)oEnemy.frame;
			break;
		case FacingType.right:
			ndx = 2 + (int)oEnemy.frame;
			break;
	}

	// It's important to only update the sprite when its visible or Unity
	// spawns a tiny sprite in the top left corner of the screen.
	// Is there another way to handle this?  It also seems to happen when
	// the sprite isn't actually visible.
	if (oEnemy.renderer.enabled) {	
		oEnemy.renderer.sprite = oSprites.EnemyStingray[ndx];
	}
}

// Returns the alive state of an enemy. 
private bool IsAlive (EnemyObject oEnemy) {
	// Return false for inactive or zero states.
	if (oEnemy.eState == EnemyStateType.Inactive) return false;
	if (oEnemy.eState == EnemyStateType.None) return false;
	
	// Otherwise true.
	return true;
}

// Change enemy speed in a batch depending on how many are left.
private void IncreaseSpeedOfEnemyBatch (int enemiesRemaining) {

	// Only change velocity when theres one or less left.
	if (enemiesRemaining > 1) return;

}

// Sets a new enemy state.
private void SetNewEnemyState (EnemyObject oEnemy, EnemyStateType eNewState) {

	// Set initial velocities and play a sound based off of starting position and type.
	switch(eNewState) {
		case EnemyStateType.MoveLeft:
			oAudioPlayer.PlayLowPrioritySound(SoundType.Gameplay_EnemyAppears);
			switch(oEnemy.eType) {
				case EnemyType.sub1:
					oEnemy.v2Velocity.x = -oConfig.EnemySubSpeed.x;
					oEnemy.v2Velocity.y = -oConfig.EnemySubSpeed.y;
					if (oEnemy.isExtraFast == true) {
						oEnemy.v2Velocity.x = oEnemy.v2Velocity.x + (oEnemy.v2Velocity.x * 0.25f);
					}
					break;
				case EnemyType.shark:
					oEnemy.v2Velocity.x = -oConfig.EnemySharkSpeed.x;
					oEnemy.v2Velocity.y = oConfig.EnemySharkSpeed.y;
					break;
				case EnemyType.jellyfish:
					oEnemy.v2Velocity.x = -oConfig.EnemyJellyfishSpeed.x;
					oEnemy.v2Velocity.y = oConfig.EnemyJellyfishSpeed.y;
					break;
				case EnemyType.stingray:
					oEnemy.v2Velocity.x = -oConfig.EnemyStingraySpeed.x;
					oEnemy.v2Velocity.y = oConfig.EnemyStingraySpeed.y;
					break;
			}
			break;
		case EnemyStateType.MoveRight:
			oAudioPlayer.PlayLowPrioritySound(SoundType.Gameplay_EnemyAppears);

			// Same as above!  +x for MoveRight.
			switch(oEnemy.eType) {
				case EnemyType.sub1:
					oEnemy.v2Velocity.x = oConfig.EnemySubSpeed.x;
					oEnemy.v2Velocity.y = oConfig.EnemySubSpeed.y;
					if (oEnemy.isExtraFast == true) {
						oEnemy.v2Velocity.x = oEnemy.v2Velocity.x + (oEnemy.v2Velocity.x * 0.25f);
					}
					break;
				case EnemyType.shark:
					oEnemy.v2Velocity.x = oConfig.EnemySharkSpeed.x;
					oEnemy.v2Velocity.y = oConfig.EnemySharkSpeed.y;
					break;
				case EnemyType.jellyfish:
					oEnemy.v2Velocity.x = oConfig.EnemyJellyfishSpeed.x;
					oEnemy.v2Velocity.y = oConfig.EnemyJellyfishSpeed.y;
					break;
				case EnemyType.stingray:
					oEnemy.v2Velocity.x = oConfig.EnemyStingraySpeed.x;
					oEnemy.v2Velocity.y = oConfig.EnemyStingraySpeed.y;
					break;
			}
			break;
	}
	
	// Update the enemy.
	oEnemy.eState = eNewState;
}

// Check if the enemy is shooting type.
private bool IsShootingEnemy (EnemyObject oEnemy) {
	// most enemies don't shoot
	if (oEnemy.eType == EnemyType.sub1) return true;
	return false;
}

// Check if the player is in line of sight.
private bool PlayerIsInSight (EnemyObject oEnemy) {
	// Find the x delta of the player relative to the enemy.
	float relPosX = oPlayerManager.PlayerPosition.x - oEnemy.transform.position.x;
	if (Abs (relPosX) < oConfig.AtLeastXDistanceToPlayerForShooting) return false;
	
	// same as above, but the other axis
	float relPosY = oEnemy.transform.position.y - oPlayerManager.PlayerPosition.y;
	if (Abs (relPosY) > oConfig.LessThanYDistanceToPlayerForShooting) return false;

	// you can't FIRE if you CAN'T SEE
	if (oEnemy.eFacing == FacingType.left && relPosX > 0) return false;
	if (oEnemy.eFacing == FacingType.right && relPosX < 0) return false;

	// Yes, finally.
	return true;
}

// Checks if the enemy can shoot.
private bool SubCanfire (EnemyObject oEnemy) {
	// Check if enemy size is > zero notably for interlock.
	if (olEnemies.Count < 1) return false;
	
	// Check if it's an enemy that can shoot.
	if (IsShootingEnemy(oEnemy) == false) return false;
	
	// Reduce shoot timer but still return false.
	if (oEnemy.shootTimer > 0) {
		oEnemy.shootTimer -= 1 * Time.deltaTime;
		return false;
	}
	
	// check x position - that could be simplified, perhaps combined
	// with the alive check
	if (oEnemy.v2Position.x < -16 * 8) return false;
	if (oEnemy.v2Position.x > 16 * 8) return false;
	 
	// check if the player is in range
	if (PlayerIsInSight(oEnemy) == false) return false;
	
	// Return a boolean that it's OK to shoot now.
	return true;
}

// Handle the enemy shooting code.
private void HandleEnemySubShooting (EnemyObject oEnemy) {
	// Check if the enemy can even shoot.
	if (SubCanfire(oEnemy) == false) return;

	// Setup the spawn position.
	Vector2 v2FirePos;
	
	// Position the fire x 16 pixels in front of the enemy.
	v2FirePos.x = oEnemy.v2Position.x + ((int)oEnemy.eFacing * 16);
	v2FirePos.y = oEnemy.v2Position.y;
	
	// Setup the projectile x and y velocties.
	Vector2 v2FireVelocity;
	v2FireVelocity.x = (int)oEnemy.eFacing * oConfig.EnemyProjectileSpeed;
	v2FireVelocity.y = 0;
	
	// Yet another special velocity
	if (oEnemy.isExtraFast == true) {
		v2FireVelocity.x = v2FireVelocity.x + (v2FireVelocity.x * 0.25f);
	}
	
	// Spawn proj.
	bool spawnedProjectile = oProjectileManager.LaunchEnemyProjectile(
		ProjectileType.EnemyProjectileNormal,
		v2FirePos,
		v2FireVelocity
		);
	
	// This guarantees the enemy won't shoot straight away with only
	// one projectile per enemy on the screen at once.
	if (spawnedProjectile == true) {
		oEnemy.shootTimer = EnemyFireDelay / 100;
	}
	
	return;
}

// Gets the index of an enemy
private int GetIndexOfEnemy (int TransformID) {
	int ndx = -1;
	
	// Iterate the enemy batch.
	for (int ii = 0; ii < olEnemies.Count; ii++) {
		// Compare enemy transform.
		if (olEnemies[ii].TransformID == TransformID) {
			// Copy the index and stop iteration.
			ndx = ii;
			break;
		}
	}	

	// All done.
	return ndx;
}

// Puts an enemy back into the object pool.
private void DeactivateEnemy (EnemyObject oEnemy) {
	// Checks for negative lane ID, only return enemy to lane if its adding one back
	
	// Its actually just allowing the game to add another enemy to the lane.
	if (oEnemy.laneID > -1) {
		oLevelManager.EnemyHasLeftLane(oEnemy.laneID);
	}
	
	// Furbie dipped.
	oEnemy.eState = EnemyStateType.Inactive;
	oEnemy.gameObject.SetActive(false);
	return;
}

// Returns absolute value as a float
private float Abs (float value) {
	return (value < 0) ? -value : value;
}
}

}
