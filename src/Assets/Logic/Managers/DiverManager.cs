/*
 * Runs a fixed pool of diver objects taken from a scene container and moves each active one
 * through a per-frame state machine of swimming, resting and fleeing. Init must run before any
 * other call, because it fills olDivers and fetches the shared managers; CreateDiver then reuses
 * the first Inactive slot. On each Update, every active state first checks whether the player is
 * close enough to collect the diver, and the swim and rest states also scan for an enemy heading
 * toward it. State changes go through SetNewState, which sets facing, animation frame, timer and,
 * for swim states, velocity; DeactivateDiver returns a slot to the pool by marking it Inactive and
 * hiding its game object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Logic.Utility;
using Assets.Logic.Enums;
using Assets.Logic.GameObjects;
using Assets.Logic.InSceneSingletons;

namespace Assets.Logic.Managers
{   
    // the diver manager is responsible for the state of the divers, any associated particles, and for interfacing with audio and animation.
    public class DiverManager
    {
        /// <summary>
        /// Created on first access to SingleInstance.
        /// </summary>
        private static DiverManager singleInstance;
        /// <summary>
        /// Pool of divers, filled once in Init and null until then; slots are reused rather than
        /// added or removed.
        /// </summary>
        public List<DiverObject> olDivers;

        private AudioPlayer oAudioPlayer;
        private Configuration oConfig;
        private Sprites oSprites;
        private WorldQueryManager oWQM;
        private ParticleManager oParticleManager;
        private WorldScanningManager oScanner;
        private EnemyManager oEnemyManager;
        
        /// <summary>
        /// These two are fetched when DiverManager is constructed, unlike the other references,
        /// which are fetched in Init.
        /// </summary>
        private PlayerManager oPlayerManager = PlayerManager.SingleInstance;
        private LevelManager oLevelManager = LevelManager.SingleInstance;

        /// <summary>
        /// Each entry is a sprite index within a block of six per facing; UpdateImageSwimming and
        /// UpdateImageResting add 6 for right-facing sprites, so swimming right shows 9, 10, 11, 9.
        /// </summary>
        private int[] AnimDiverSwimming = { 3, 4, 5, 3 };
        private int[] AnimDiverResting = { 0, 1, 2, 3 };

        public DiverManager() { }

        public int ActiveDiversCount
        {
            get
            {
                // Counts every slot whose state is not Inactive, walking the whole pool on each
                // read.
                int counter = 0;
                for (int i = 0; i < olDivers.Count; i++)
                {
                    if (olDivers[i].eState != DiverStateType.Inactive)
                    {
                        counter++;
                    }
                }
                return counter;
            }
        }

        public Boolean CreateDiver(DiverStateType eState, FacingType eFacing, Vector2 v2Position)
        {
            // Returns false without changing anything when every slot is in use.
            int index = GetIndexOfInactiveDiver();
            if (index < 0) return false;

            olDivers[index].v2Position = v2Position;
            // Snaps the transform before the object is shown, so the first visible frame is
            // already at the new position.
            UpdateDiverPositionByPixels(olDivers[index]);
            olDivers[index].health = 3;
            olDivers[index].eFacing = eFacing;
            // For the swim, rest and avoid states SetNewState overwrites the facing set just
            // above, so the eFacing argument only survives for other states.
            SetNewState(olDivers[index], eState);
            olDivers[index].gameObject.SetActive(true);
            return true;
        }

        public Boolean DamageDiver(int TransformID, int damage)
        {
            // Returns true only when this hit kills the diver. It returns false for an unknown
            // TransformID, an already inactive diver, or a diver that survives; for example,
            // health 3 hit for 2 leaves 1 and returns false, and a second hit for 2 reaches -1 and
            // returns true.
            int index = GetIndexOfDiver(TransformID);
            if (index < 0) return false;

            if (!IsAlive(olDivers[index])) return false;
            olDivers[index].health -= damage;
            if (olDivers[index].health > 0) return false;

            // The explosion is placed at the pixel-snapped transform position and created before
            // DeactivateDiver hides the object.
            oParticleManager.CreateParticleExplosion(ParticleType.Explosion, olDivers[index].transform.position, 16);
            DeactivateDiver(olDivers[index]); 
            return true;
        }

        // when a torpedo hits a dangerous which is threatening this diver, and the dangerous is destroyed, it calls this function.
        public void DangerHasBeenEliminated(int TransformID)
        {
            // Every diver whose recorded danger matches the destroyed object resumes normal
            // swimming. A diver fleeing left turns to swim right, and any other match swims left.
            for (int i = 0; i < olDivers.Count; i++)
            {
                if (olDivers[i].dangerTransformID == TransformID)
                {
                    if (olDivers[i].eState == DiverStateType.AvoidDangerGoLeft)
                    {
                        SetNewState(olDivers[i], DiverStateType.SwimAcrossRight);
                    }
                    else
                    {
                        SetNewState(olDivers[i], DiverStateType.SwimAcrossLeft);
                    }
                    // Clears the link so a later call with the same TransformID does not change
                    // this diver again.
                    olDivers[i].dangerTransformID = 0;
                }
            }
        }

        public void Reset()
        {
            // Returns every slot to the pool, whatever its current state.
            for (int i = 0; i < olDivers.Count; i++)
            {
                DeactivateDiver(olDivers[i]);
                olDivers[i].dangerTransformID = 0;
            }
        }

        public void Init()
        {
            // Must run before Update or CreateDiver, since the state methods use these references
            // and the pool list.
            oAudioPlayer = AudioPlayer.singleInstance;
            oConfig = Configuration.SingleInstance;
            oSprites = Sprites.SingleInstance;
            oWQM = WorldQueryManager.SingleInstance;
            oParticleManager = ParticleManager.SingleInstance;
            // The scanner is a private instance, not a shared singleton.
            oScanner = new WorldScanningManager();
            oEnemyManager = EnemyManager.SingleInstance;

            // The pool size is fixed by what the container holds at this point.
            olDivers = oWQM.GetDiverObjectsList("DiversContainer");
            for (int i = 0; i < olDivers.Count; i++)
            {
                // This 24 by 12 size is the box HandleEnemyIsNear scans around each diver.
                olDivers[i].v2Size.x = 24.0f;
                olDivers[i].v2Size.y = 12.0f;
                olDivers[i].eState = DiverStateType.Inactive;
                olDivers[i].gameObject.SetActive(false);
            }
        }        

        public void Update()
        {
            for (int i = 0; i < olDivers.Count; i++)
            {
                if (olDivers[i].eState != DiverStateType.Inactive)
                {
                    // Inactive slots are skipped entirely, so they neither move nor animate.
                    DiverUpdate(olDivers[i]);
                }
            }
            // Runs after all divers have been updated in this frame.
            CheckForProblemWithDivers();
        }

        private void CheckForProblemWithDivers()
        {
            for (int i = 0; i < olDivers.Count; i++)
            {
                // Re-shows any diver whose state says it is active but whose game object is
                // hidden, keeping visibility in step with eState.
                if ((olDivers[i].eState != DiverStateType.Inactive) && (!olDivers[i].gameObject.activeSelf))
                {
                    olDivers[i].gameObject.SetActive(true);
                }
            }
        }


        private void DiverUpdate( DiverObject oDiver)
        {
            // States with no case here, such as InPlayerSub, leave the diver unchanged for the
            // frame.
            switch (oDiver.eState)
            {
                // Swim in a direction until the diver flags it is tired, or it passes the boundary.
                case DiverStateType.SwimAcrossLeft:           // Swim across the map
                    StateSwimLeft(oDiver);
                    break;
                // stop swiming, and rest, then start swimming again. return to SwimLeft
                case DiverStateType.RestGoingLeft:
                    StateRestLeft(oDiver);
                    break;
                // Swim in a direction until the diver flags it is tired, or it passes the boundary.
                case DiverStateType.SwimAcrossRight:
                    StateSwimRight(oDiver);
                    break;
                case DiverStateType.RestGoingRight:
                    StateRestRight(oDiver);
                    break;
                // if diver has been threatened by dangerous, swim in the opposite direction of the danger.
                case DiverStateType.AvoidDangerGoLeft:
                    StateAvoidDangerGoLeft(oDiver);
                    break;
                // if diver has been threatened by dangerous, swim in the opposite direction of the danger.
                case DiverStateType.AvoidDangerGoRight:
                    StateAvoidDangerGoRight(oDiver);
                    break;
            }
        }

        // Swim in a direction until the diver flags it is tired, or it passes the boundary.
        private void StateSwimLeft(DiverObject oDiver)
        {
            // Collection is checked before danger, and either one ends this frame's update for the
            // diver.
            if (HandlePlayerCollecting(oDiver)) return;
            if (HandleEnemyIsNear(oDiver)) return;

            AnimateSwimming(oDiver);

            // The float position accumulates the movement; only the truncated copy goes to the
            // transform.
            oDiver.v2Position.x += oDiver.v2Velocity.x * Time.deltaTime;
            oDiver.v2Position.y += oDiver.v2Velocity.y * Time.deltaTime;

            UpdateDiverPositionByPixels(oDiver);
            // The timer measures horizontal distance, not time, and Abs keeps it growing while
            // velocity is negative. At a horizontal speed of 30 the diver rests after 1.5 s, once
            // it has covered 45 units.
            oDiver.stateTimer += Abs(oDiver.v2Velocity.x) * Time.deltaTime;
            if (oDiver.stateTimer > 45.0f)
            {
                SetNewState(oDiver, DiverStateType.RestGoingLeft);
                return;
            }

            // Leaving past x = -144 frees the slot.
            if (oDiver.v2Position.x <= -144.0f)
            {
                DeactivateDiver(oDiver);
            }
        }

        // stop swiming, and rest, then start swimming again. return to SwimLeft
        private void StateRestLeft(DiverObject oDiver)
        {
            if (HandlePlayerCollecting(oDiver)) return;
            if (HandleEnemyIsNear(oDiver)) return;

            AnimateResting(oDiver);

            // While resting there is no horizontal movement, and y moves against the swim drift at
            // five times its rate; with a vertical velocity of 2, y drops by 10 per second.
            oDiver.v2Position.y -= 5.0f * oDiver.v2Velocity.y * Time.deltaTime;

            UpdateDiverPositionByPixels(oDiver);
            // Resting still counts horizontal speed; at 30 the 12-unit threshold is reached after
            // 0.4 s.
            oDiver.stateTimer += Abs(oDiver.v2Velocity.x) * Time.deltaTime;
            if (oDiver.stateTimer >= 12.0f)
            {
                SetNewState(oDiver, DiverStateType.SwimAcrossLeft);
            }
        }

        // Swim in a direction until the diver flags it is tired, or it passes the boundary.
        private void StateSwimRight(DiverObject oDiver)
        {
            if (HandlePlayerCollecting(oDiver)) return;
            if (HandleEnemyIsNear(oDiver)) return;

            AnimateSwimming(oDiver);

            oDiver.v2Position.x += oDiver.v2Velocity.x * Time.deltaTime;
            oDiver.v2Position.y += oDiver.v2Velocity.y * Time.deltaTime;

            UpdateDiverPositionByPixels(oDiver);
            // Unlike the left-hand version this uses no Abs, so it relies on the positive velocity
            // SetNewState gives SwimAcrossRight.
            oDiver.stateTimer += oDiver.v2Velocity.x*Time.deltaTime;
            if (oDiver.stateTimer > 45.0f)
            {
                SetNewState(oDiver, DiverStateType.RestGoingRight);
                return;
            }

            // Leaving past x = 144 frees the slot.
            if (oDiver.v2Position.x >= 144.0f)
            {
                DeactivateDiver(oDiver);
            }
        }

        // stop swiming, and rest, then start swimming again. return to SwimRight
        private void StateRestRight(DiverObject oDiver)
        {
            if (HandlePlayerCollecting(oDiver)) return;
            if (HandleEnemyIsNear(oDiver)) return;

            AnimateResting(oDiver);

            oDiver.v2Position.y -= 5.0f * oDiver.v2Velocity.y * Time.deltaTime;

            UpdateDiverPositionByPixels(oDiver);
            oDiver.stateTimer += oDiver.v2Velocity.x * Time.deltaTime;
            if (oDiver.stateTimer >= 12.0f)
            {
                SetNewState(oDiver, DiverStateType.SwimAcrossRight);
            }
        }

        // if diver has been threatened by dangerous, swim in the opposite direction of the danger.
        private void StateAvoidDangerGoLeft(DiverObject oDiver)
        {
            // Fleeing divers can still be collected but are not re-scanned for enemies.
            if (HandlePlayerCollecting(oDiver)) return;

            AnimateSwimming(oDiver);
            // The second call doubles the frame advance, so the swim animation plays at twice its
            // normal rate.
            AnimateSwimming(oDiver);    // swim extra fast

            // Only x changes while fleeing, at the velocity HandleEnemyIsNear set.
            oDiver.v2Position.x += oDiver.v2Velocity.x * Time.deltaTime;

            UpdateDiverPositionByPixels(oDiver);

            if (oDiver.v2Position.x <= -144.0f)
            {
                DeactivateDiver(oDiver);
            }
        }

        // if diver has been threatened by dangerous, swim in the opposite direction of the danger.
        private void StateAvoidDangerGoRight(DiverObject oDiver)
        {
            if (HandlePlayerCollecting(oDiver)) return;

            AnimateSwimming(oDiver);
            AnimateSwimming(oDiver);    // swim faster

            oDiver.v2Position.x += oDiver.v2Velocity.x * Time.deltaTime;

            UpdateDiverPositionByPixels(oDiver);

            if (oDiver.v2Position.x >= 144.0f)
            {
                DeactivateDiver(oDiver);
            }
        }

        private Boolean HandleEnemyIsNear(DiverObject oDiver)
        {
            // Scans the diver's own 24 by 12 box for an enemy.
            ScanResultInfo oInfo = oScanner.CheckForEnemy(oDiver.v2Position, oDiver.v2Size);
            if (!oInfo.isDetected) return false;

            float enemysrawvelocity = oEnemyManager.GetEnemyXVelocity(oInfo.TargetTransformID);            
            // A stationary enemy is ignored.
            if (enemysrawvelocity == 0.0f) return false;

            Vector2 oEnemyPosition = oInfo.oTargetTransform.position;

            // These two checks ignore an enemy that is moving away from the diver; an enemy at the
            // same x passes both.
            if ((oEnemyPosition.x < oDiver.v2Position.x) && (enemysrawvelocity < 0.0f)) return false;
            if ((oEnemyPosition.x > oDiver.v2Position.x) && (enemysrawvelocity > 0.0f)) return false;

            // Stored so DangerHasBeenEliminated can later find this diver by the enemy's
            // TransformID.
            oDiver.dangerTransformID = oInfo.TargetTransformID;

            // The diver flees in the enemy's direction at 1.01 times its speed. For example, an
            // enemy at x 10 moving at -20 toward a diver at x 0 gives AvoidDangerGoLeft with
            // velocity -20.2, and an enemy at x -10 moving at 20 gives AvoidDangerGoRight with
            // 20.2. An enemy at the same x takes the else branch.
            if (oEnemyPosition.x < oDiver.v2Position.x)
            {
                SetNewState(oDiver, DiverStateType.AvoidDangerGoRight);
                // Velocity is set here because SetNewState does not set it for the avoid states.
                oDiver.v2Velocity.x = enemysrawvelocity * 1.01f;
                oDiver.v2Velocity.y = oConfig.DiverMovementSpeed.y;
            }
            else
            {
                SetNewState(oDiver, DiverStateType.AvoidDangerGoLeft);
                oDiver.v2Velocity.x = enemysrawvelocity * 1.01f;
                oDiver.v2Velocity.y = oConfig.DiverMovementSpeed.y;
            }

            return true;
        }

        private Boolean HandlePlayerCollecting(DiverObject oDiver)
        {
            // The player must be within a 20 by 4 box around the diver's position.
            Vector2 v2SearchRange= new Vector2(20.0f,4.0f);
            ScanResultInfo oSR = oScanner.CheckForPlayer(oDiver.v2Position, v2SearchRange);
            if (!oSR.isDetected)  return false;
            // Both detection and the player manager accepting the diver are needed; if
            // CollectedADiver returns false, the diver carries on in its current state.
            if (!oPlayerManager.CollectedADiver()) return false;

            DeactivateDiver(oDiver);
            return true;
        }

        private int GetIndexOfInactiveDiver()
        {
            // Returns the first Inactive slot, or -1 when all are in use.
            int index = -1;
            for (int i = 0; i < olDivers.Count; i++)
            {
                if (olDivers[i].eState == DiverStateType.Inactive)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        private void UpdateDiverPositionByPixels(DiverObject oDiver)
        {
            // Casting to int truncates toward zero, so 3.7 becomes 3 and -3.7 becomes -3; the
            // float position in v2Position is left unchanged.
            Vector2 v = oDiver.v2Position;
            v.x = (int)v.x;
            v.y = (int)v.y;
            oDiver.transform.position = v;
        }

        private void AnimateSwimming( DiverObject oDiver)
        {
            // frame is fractional and advances DiverAnimSpeed frames per second. Wrapping resets
            // it to 0 instead of subtracting the length, so 3.9 plus 0.2 becomes 0, not 0.1.
            oDiver.frame += oConfig.DiverAnimSpeed * Time.deltaTime;
            if (oDiver.frame >= AnimDiverSwimming.Length)
            {
                oDiver.frame = 0.0f;
            }

            UpdateImageSwimming(oDiver);
        }

        private void AnimateResting( DiverObject oDiver)
        {
            // Same wrapping rule as AnimateSwimming, over the four resting frames.
            oDiver.frame += oConfig.DiverAnimSpeed * Time.deltaTime;
            if (oDiver.frame >= AnimDiverResting.Length)
            {
                oDiver.frame = 0.0f;
            }

            UpdateImageResting(oDiver);
        }

        private void UpdateImageSwimming(DiverObject oDiver)
        {
            int index = 0;

            // A facing other than left or right keeps index 0.
            switch (oDiver.eFacing)
            {
                case FacingType.left:
                    index = AnimDiverSwimming[(int)oDiver.frame];
                    break;
                case FacingType.right:
                    index = 6 + AnimDiverSwimming[(int)oDiver.frame];
                    break;
            }

            // When the renderer is disabled the sprite is not changed, though the frame still
            // advances.
            if (oDiver.renderer.enabled)
            {
                oDiver.renderer.sprite = oSprites.Diver[index];
            }
        }

        private void UpdateImageResting(DiverObject oDiver)
        {
            int index = 0;
            switch (oDiver.eFacing)
            {
                case FacingType.left:
                    index = AnimDiverResting[(int)oDiver.frame];
                    break;
                case FacingType.right:
                    // Resting sprites are 0 to 3 facing left and 6 to 9 facing right.
                    index = 6 + AnimDiverResting[(int)oDiver.frame];
                    break;
            }

            if (oDiver.renderer.enabled)
            {
                oDiver.renderer.sprite = oSprites.Diver[index];
            }
        }

        private Boolean IsAlive(DiverObject oDiver)
        {
            // Any state other than Inactive counts as alive, including fleeing and resting.
            if (oDiver.eState == DiverStateType.Inactive) return false;
            return true;
        }

        private void SetNewState(DiverObject oDiver, DiverStateType eNewState)
        {
            switch (eNewState)
            {
                // Each swim, rest and avoid case restarts the animation and the distance timer.
                // Only the swim cases set velocity, and each swim direction takes the configured
                // speed with its sign.
                case DiverStateType.SwimAcrossLeft:
                    oDiver.v2Velocity.x = -oConfig.DiverMovementSpeed.x;
                    oDiver.v2Velocity.y = oConfig.DiverMovementSpeed.y;
                    oDiver.eFacing = FacingType.left;
                    oDiver.frame = 0.0f;
                    oDiver.stateTimer = 0.0f;
                    break;
                case DiverStateType.RestGoingLeft:
                    oDiver.eFacing = FacingType.left;
                    oDiver.frame = 0.0f;
                    oDiver.stateTimer = 0.0f;
                    break;
                case DiverStateType.SwimAcrossRight:
                    oDiver.v2Velocity.x = oConfig.DiverMovementSpeed.x;
                    oDiver.v2Velocity.y = oConfig.DiverMovementSpeed.y;
                    oDiver.eFacing = FacingType.right;
                    oDiver.frame = 0.0f;
                    oDiver.stateTimer = 0.0f;
                    break;
                case DiverStateType.RestGoingRight:
                    oDiver.eFacing = FacingType.right;
                    oDiver.frame = 0.0f;
                    oDiver.stateTimer = 0.0f;
                    break;
                case DiverStateType.AvoidDangerGoLeft:
                    // The warning sound plays on every entry to an avoid state.
                    oAudioPlayer.PlayHighPrioritySound(SoundType.Gameplay_DiverInDanger, 0.0f, 1.0f);
                    oDiver.eFacing = FacingType.left;
                    oDiver.frame = 0.0f;
                    oDiver.stateTimer = 0.0f;
                    break;
                case DiverStateType.AvoidDangerGoRight:
                    oAudioPlayer.PlayHighPrioritySound(SoundType.Gameplay_DiverInDanger, 0.0f, 1.0f);
                    oDiver.eFacing = FacingType.right;
                    oDiver.frame = 0.0f;
                    oDiver.stateTimer = 0.0f;
                    break;
                case DiverStateType.InPlayerSub:
                    DeactivateDiver(oDiver);
                    break;
            }
            // This runs after the switch for every case, so in the InPlayerSub case it overwrites
            // the Inactive state that DeactivateDiver set.
            oDiver.eState = eNewState;
        }

        private int GetIndexOfDiver(int TransformID)
        {
            // Linear search by TransformID; returns -1 when no diver matches.
            int index = -1;
            for (int i = 0; i < olDivers.Count; i++)
            {
                if (olDivers[i].TransformID == TransformID)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        private void DeactivateDiver(DiverObject oDiver)
        {
            // Clearing the danger link means DangerHasBeenEliminated cannot match a freed slot on
            // a nonzero ID.
            oDiver.dangerTransformID = 0;
            oDiver.eState = DiverStateType.Inactive;
            oDiver.gameObject.SetActive(false);
        }


        private float Abs(float value)
        {
            // Returns the value with its sign removed, so -30 becomes 30.
            return (value < 0 ? -value : value);
        }

        public static DiverManager SingleInstance
        {
            get
            {
                // Created on first access; the constructor itself does nothing, so Init must still
                // be called.
                if (singleInstance == null)
                {
                    singleInstance = new DiverManager();
                }
                return singleInstance;
            }
        }
    }
}
