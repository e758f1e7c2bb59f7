/*
 * Answers area queries against the 2D physics world. Each Check method turns a center and size
 * into an axis-aligned box and asks Physics2D.OverlapArea for a collider on one named layer. It
 * then packs the outcome into a ScanResultInfo. WorldScanningManager keeps no state, so the checks
 * can be called in any order and as often as needed. The result tells whether something was found,
 * what kind it is, and the found object's Transform and instance ID.
 */
using UnityEngine;

namespace Assets.Logic.Utility
{
	// Contains information about a detected object.
	public struct ScanResultInfo
	{
		/// <summary>
		/// True only when the overlap found a collider; when false, the Transform is null and the
		/// ID is -1.
		/// </summary>
		public bool isDetected;
		
		public float distance;

		/// <summary>
		/// Kind of object found; WorldObjectType.None when nothing was detected.
		/// </summary>
		public WorldObjectType eType;

		public Transform oTargetTransform;
		
		/// <summary>
		/// Instance ID of oTargetTransform, so a result can be matched against a known object
		/// without comparing Transforms; -1 means nothing was found.
		/// </summary>
		public int TargetTransformID;

		public Vector3 v3Normal;
	}

	public enum WorldObjectType
	{
        /// <summary>
        /// None sits at -1, outside the zero-based values, to mark a scan that found nothing.
        /// </summary>
        None = -1,
		Ladder = 0,
		Ground,
		Player,
		EnemySub,
        SpecialEnemy,
		Collectible,
		PlayerProjectile,
		EnemyProjectile,
	}


	/// <summary>
	/// Has no fields, so one instance can be shared by any number of callers and calls.
	/// </summary>
	public class WorldScanningManager
	{
		// Used for scanning areas of the world for objects.
		public WorldScanningManager()
		{

		}


		// Gets information about the player found inside the area.
		public ScanResultInfo CheckForPlayer(Vector2 v2CenterPosition, Vector2 v2Size)
		{
            // Every field is set below before any return, because a struct local must be fully
            // assigned before it can be returned.
            ScanResultInfo resultInfo;

            // v2Size is the full width and height, so each edge lies half of it away from the
            // center.
            Vector2 v2CornerA;
            Vector2 v2CornerB;
            int iLayerMask;
            Collider2D hit;

            // Default
            iLayerMask = 1 << LayerMask.NameToLayer("Player");

            resultInfo.eType = WorldObjectType.None;
            resultInfo.distance = 0f;
            resultInfo.isDetected = false;
            resultInfo.oTargetTransform = null;
            resultInfo.v3Normal = Vector3.zero;
            resultInfo.TargetTransformID = -1;

            // Determine the two corners of the area.
			v2CornerA.x = v2CenterPosition.x - (v2Size.x / 2f);
			v2CornerA.y = v2CenterPosition.y + (v2Size.y / 2f);

			// Corner A is top-left and corner B bottom-right; for center (2, 3) and size (4, 2)
			// that gives A (0, 4) and B (4, 2).
			v2CornerB.x = v2CenterPosition.x + (v2Size.x / 2f);
			v2CornerB.y = v2CenterPosition.y - (v2Size.y / 2f);


            // Send the area overlap out and see if it collides with anything.
            hit = Physics2D.OverlapArea(v2CornerA, v2CornerB, iLayerMask);
            // With no collider on the layer inside the box, the defaults above are returned
            // unchanged.
            if (hit == null)
            {
                return resultInfo;
            }

            resultInfo.isDetected = true;
            resultInfo.eType = WorldObjectType.Player;
            // Only the single collider that OverlapArea returns is reported, even if several
            // overlap the box; the Transform of its GameObject is used.
            resultInfo.oTargetTransform = hit.GetComponent<Transform>();
            resultInfo.TargetTransformID = resultInfo.oTargetTransform.GetInstanceID();
            return resultInfo;
		}


        // Gets information about any enemy found inside the area.
        public ScanResultInfo CheckForEnemy(Vector2 v2CenterPosition, Vector2 v2Size)
        {
            // Same box and default setup as CheckForPlayer, but the mask is the Enemy layer.
            ScanResultInfo resultInfo;

            Vector2 v2CornerA;
            Vector2 v2CornerB;
            int iLayerMask;
            Collider2D hit;

            // Default
            iLayerMask = 1 << LayerMask.NameToLayer("Enemy");

            resultInfo.eType = WorldObjectType.None;
            resultInfo.distance = 0f;
            resultInfo.isDetected = false;
            resultInfo.oTargetTransform = null;
            resultInfo.v3Normal = Vector3.zero;
            resultInfo.TargetTransformID = -1;

            // Determine the two corners of the area.
            v2CornerA.x = v2CenterPosition.x - (v2Size.x / 2f);
            v2CornerA.y = v2CenterPosition.y + (v2Size.y / 2f);

            v2CornerB.x = v2CenterPosition.x + (v2Size.x / 2f);
            v2CornerB.y = v2CenterPosition.y - (v2Size.y / 2f);


            // Send the area overlap out and see if it connectes with anything.
            hit = Physics2D.OverlapArea(v2CornerA, v2CornerB, iLayerMask);
            if (hit == null)
            {
                return resultInfo;
            }

            resultInfo.isDetected = true;
            
            resultInfo.oTargetTransform = hit.GetComponent<Transform>();
            resultInfo.TargetTransformID = resultInfo.oTargetTransform.GetInstanceID();
            // Both kinds of enemy share the Enemy layer, so the tag tells them apart:
            // "EnemySpecial" gives SpecialEnemy, and any other tag gives EnemySub.
            if (resultInfo.oTargetTransform.tag == "EnemySpecial")
            {
                resultInfo.eType = WorldObjectType.SpecialEnemy;
            }
            else
            {
                resultInfo.eType = WorldObjectType.EnemySub;
            }
            
            return resultInfo;
        }
        

		// Gets information about any ground found.
        public ScanResultInfo CheckForGround(Vector2 v2CenterPosition, Vector2 v2Size)
		{
            ScanResultInfo resultInfo;

            Vector2 v2CornerA;
            Vector2 v2CornerB;
            int iLayerMask;
            Collider2D hit;

            // Default
            iLayerMask = 1 << LayerMask.NameToLayer("Ground");

            resultInfo.eType = WorldObjectType.None;
            resultInfo.distance = 0f;
            resultInfo.isDetected = false;
            resultInfo.oTargetTransform = null;
            resultInfo.v3Normal = Vector3.zero;
            resultInfo.TargetTransformID = -1;

            // Determine the two corners of the area.
			v2CornerA.x = v2CenterPosition.x - (v2Size.x / 2f);
			v2CornerA.y = v2CenterPosition.y + (v2Size.y / 2f);

			v2CornerB.x = v2CenterPosition.x + (v2Size.x / 2f);
			v2CornerB.y = v2CenterPosition.y - (v2Size.y / 2f);


            // Send the area overlap out and see if it collides with anything.
            hit = Physics2D.OverlapArea(v2CornerA, v2CornerB, iLayerMask);
            if (hit == null)
            {
                return resultInfo;
            }

            resultInfo.isDetected = true;
            resultInfo.oTargetTransform = hit.GetComponent<Transform>();
            resultInfo.TargetTransformID = resultInfo.oTargetTransform.GetInstanceID();
            resultInfo.eType = WorldObjectType.Ground;
            return resultInfo;
		}



        /// <summary>
        /// Reports the collider that OverlapArea returns from the Ladder layer inside the box
        /// centered at v2CenterPosition with full size v2Size, typed Ladder. When nothing is there,
        /// it returns the default result with None and ID -1.
        /// </summary>
        public ScanResultInfo CheckForLadder(Vector2 v2CenterPosition, Vector2 v2Size)
        {
            ScanResultInfo resultInfo;

            Vector2 v2CornerA;
            Vector2 v2CornerB;
            int iLayerMask;
            Collider2D hit;

            // Default
            iLayerMask = 1 << LayerMask.NameToLayer("Ladder");

            resultInfo.eType = WorldObjectType.None;
            resultInfo.distance = 0f;
            resultInfo.isDetected = false;
            resultInfo.oTargetTransform = null;
            resultInfo.v3Normal = Vector3.zero;
            resultInfo.TargetTransformID = -1;

            // Determine the two corners of the area.
            v2CornerA.x = v2CenterPosition.x - (v2Size.x / 2f);
            v2CornerA.y = v2CenterPosition.y + (v2Size.y / 2f);

            v2CornerB.x = v2CenterPosition.x + (v2Size.x / 2f);
            v2CornerB.y = v2CenterPosition.y - (v2Size.y / 2f);


            // Send the area overlap out and see if it collides with anything.
            hit = Physics2D.OverlapArea(v2CornerA, v2CornerB, iLayerMask);
            if (hit == null)
            {
                return resultInfo;
            }

            resultInfo.isDetected = true;
            resultInfo.oTargetTransform = hit.GetComponent<Transform>();
            resultInfo.TargetTransformID = resultInfo.oTargetTransform.GetInstanceID();
            resultInfo.eType = WorldObjectType.Ladder;
            return resultInfo;
        }
	}
}
