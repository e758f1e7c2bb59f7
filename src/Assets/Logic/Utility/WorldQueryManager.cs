  /*
   * Builds the data records other managers work on by finding scene objects by name with
   * GameObject.Find, which sees only active objects, and copying out their Transform and
   * SpriteRenderer. Single lookups return a record whose scene references stay null when the name
   * is not found, while list lookups return an empty list and some log the missing container name.
   * Most list methods walk a container's direct children; the enemy, decoration and barrier lists
   * walk every descendant, inactive ones included, and drop the container by its tag. Nothing is
   * cached, so each call searches the scene again.
   */
  using UnityEngine;
using System.Collections.Generic;
using InControl;

using Assets.Logic.GameObjects;
using Assets.Logic.InSceneSingletons;
using Assets.Logic.Enums;

namespace Assets.Logic.Utility
{
	public class WorldQueryManager
	{	
		public WorldQueryManager()
		{
		}
		
		
		/// <summary>
		/// Created on first read; holds no state, so sharing it only avoids repeated allocation.
		/// </summary>
		private static WorldQueryManager singleInstance;
		public static WorldQueryManager SingleInstance
		{
			get{
				if(singleInstance == null){singleInstance = new WorldQueryManager();}
				return singleInstance;
			}
		}


		/// <summary>
		/// When the name is missing, only gameObject is set (to null), and the transform and
		/// renderer stay unset.
		/// </summary>
		public PlayerObject GetPlayerObject(string gameObjectName){
			PlayerObject data = new PlayerObject();
			data.gameObject = GameObject.Find(gameObjectName);
			if(data.gameObject == null)
				return data;

			data.transform = data.gameObject.GetComponent<Transform>();
			data.renderer = data.gameObject.GetComponent<SpriteRenderer>();
			return data;
		}


		/// <summary>
		/// Returns a new record even when nothing is found, with transform and renderer left null.
		/// </summary>
		public MenuCursorObject GetTitleCursorObject(string gameObjectName){
			MenuCursorObject data = new MenuCursorObject();
			GameObject go = GameObject.Find(gameObjectName);
			if(go == null)
				return data;

			data.transform = go.GetComponent<Transform>();
			data.renderer = go.GetComponent<SpriteRenderer>();
			return data;
		}

		public GameObject GetGameObject(string gameObjectName){
			return GameObject.Find(gameObjectName);
		}


		/// <summary>
		/// Walks direct children of the container, active or not, turning each into a text record.
		/// </summary>
		public List<LevelTextObject> GetLevelAnnounceObjects(string gameObjectContainerName){
			List<LevelTextObject> list = new List<LevelTextObject>();
			
			GameObject go = GameObject.Find(gameObjectContainerName);
			if(go == null)
				return list;
			
			foreach(Transform t in go.transform){
				// A child with the same name as its container is skipped.
				if(t.name != gameObjectContainerName){
					LevelTextObject data = new LevelTextObject();
					data.gameObject = t.gameObject;
					data.renderer = t.gameObject.GetComponent<SpriteRenderer>();
					// Starts white and fully transparent (alpha 0).
					data.color.r = 1;
					data.color.g = 1;
					data.color.b = 1;
					data.color.a = 0;
					list.Add(data);
				}
			}
			return list;
		}

		/// <summary>
		/// The type is always set to sub1, whatever the object is.
		/// </summary>
		public EnemyObject GetSpecialEnemyObject(string gameObjectName){
			EnemyObject data = new EnemyObject();
			data.gameObject = GameObject.Find(gameObjectName);
			if(data.gameObject == null)
				return data;
			
			data.transform = data.gameObject.GetComponent<Transform>();
			// The instance ID is unique among live objects, so it can serve as a key for this
			// transform.
			data.TransformID = data.transform.GetInstanceID();
			data.renderer = data.gameObject.GetComponent<SpriteRenderer>();
			data.eType = EnemyType.sub1;
			return data;
		}


		public List<EnemyObject> GetEnemyObjectsList(string enemyContainerName){
			List<EnemyObject> list = new List<EnemyObject>();
			
			GameObject go = GameObject.Find(enemyContainerName);
			if(go == null)
				return list;
			
			// Passing true includes inactive descendants at any depth, and the result also holds
			// the container's own transform.
			foreach(Transform t in go.GetComponentsInChildren<Transform>(true)){
				// Skips children of a deactivated parent and anything tagged "container"
				// (case-insensitive).
				if(t.transform.parent.gameObject.activeSelf == true && t.tag.ToLower() != "container"){
					EnemyObject data = new EnemyObject();
					data.transform = t;
					data.gameObject = t.gameObject;
					data.TransformID = t.GetInstanceID();
					data.renderer = data.gameObject.GetComponent<SpriteRenderer>();

					// The tag match is case-sensitive; a record built for any other tag is
					// discarded.
					switch(t.gameObject.tag){
						case "EnemySub":
							data.eType = EnemyType.sub1;
							list.Add(data);
							break;

						case "EnemyShark":
							data.eType = EnemyType.shark;
							list.Add(data);
							break;

						case "EnemyJellyfish":
							data.eType = EnemyType.jellyfish;
							list.Add(data);
							break;

						case "EnemyStingray":
							data.eType = EnemyType.stingray;
							list.Add(data);
							break;
					}
				}
			}
			return list;
		}


		/// <summary>
		/// Unlike the enemy list, barriers are kept whatever their parent's active state, filtered
		/// only by the "container" tag.
		/// </summary>
		public List<Transform> GetBarrierTransformsList(string gameObjectContainerName){
			List<Transform> list = new List<Transform>();

			GameObject go = GameObject.Find(gameObjectContainerName);
			if(go == null){
				Debug.Log ("GetBarrierGameObjectsList could not find Barriers container named " + gameObjectContainerName);
				return list;
			}
			
			foreach(Transform t in go.GetComponentsInChildren<Transform>(true)){
				if(t.tag.ToLower() != "container"){
					list.Add(t);
				}
			}
			
			return list;
		}

		public List<PlayerProjectileObject> GetPlayerProjectileObjectsList(string gameObjectContainerName){
			List<PlayerProjectileObject> list = new List<PlayerProjectileObject>();
			
			GameObject go = GameObject.Find(gameObjectContainerName);
			if(go == null){
				Debug.Log ("GetPlayerProjectileObjectsInfoList could not find Projectiles container named " + gameObjectContainerName);
				return list;
			}
			
			// Direct children only; each starts as a normal player projectile with zero velocity.
			foreach(Transform t in go.transform){
				PlayerProjectileObject data = new PlayerProjectileObject();
				data.eType = ProjectileType.PlayerProjectile;
				data.transform = t;
				data.gameObject = t.gameObject;
				data.renderer = data.gameObject.GetComponent<SpriteRenderer>();
				data.v2Velocity = Vector3.zero;
				list.Add(data);
			}
			
			return list;
		}

		public List<EnemyProjectileObject> GetEnemyProjectileObjectsList(string gameObjectContainerName){
			List<EnemyProjectileObject> list = new List<EnemyProjectileObject>();
			
			GameObject go = GameObject.Find(gameObjectContainerName);
			if(go == null){
				Debug.Log ("GetEnemyProjectileObjectsList could not find Projectiles container named " + gameObjectContainerName);
				return list;
			}
			
			// Same as the player list, but every entry is typed EnemyProjectileNormal.
			foreach(Transform t in go.transform){
				EnemyProjectileObject data = new EnemyProjectileObject();
				data.eType = ProjectileType.EnemyProjectileNormal;
				data.transform = t;
				data.gameObject = t.gameObject;
				data.renderer = data.gameObject.GetComponent<SpriteRenderer>();
				data.v2Velocity = Vector3.zero;
				list.Add(data);
			}
			
			return list;
		}

		/// <summary>
		/// Explosion entries come first, then hit entries, in child order within each group.
		/// </summary>
		public List<ParticleObject> GetParticleObjectsList(string ExplosionContainerName, string HitContainerName){
			List<ParticleObject> list = new List<ParticleObject>();
			
			GameObject go = GameObject.Find(ExplosionContainerName);
			if(go == null){
				Debug.Log ("GetParticleObjectsList could not find Explosion Particles container named " + ExplosionContainerName);
				return list;
			}
			
			foreach(Transform t in go.transform){
				ParticleObject data = new ParticleObject();
				data.eType = ParticleType.Explosion;
				data.transform = t;
				data.gameObject = t.gameObject;
				data.renderer = t.GetComponent<SpriteRenderer>();
				data.v3Velocity = Vector3.zero;
				list.Add(data);
			}


			// If the hit container is missing, the explosion entries found so far are still
			// returned.
			go = GameObject.Find(HitContainerName);
			if(go == null){
				Debug.Log ("GetParticleObjectsList could not find Hit Particles container named " + HitContainerName);
				return list;
			}
			
			foreach(Transform t in go.transform){
				ParticleObject data = new ParticleObject();
				data.eType = ParticleType.Hit;
				data.transform = t;
				data.gameObject = t.gameObject;
				data.renderer = t.GetComponent<SpriteRenderer>();
				data.v3Velocity = Vector3.zero;
				list.Add(data);
			}
			
			return list;
		}


		/// <summary>
		/// Same descendant walk and filters as the enemy list; tags other than the three
		/// decorations are dropped.
		/// </summary>
		public List<DecorativeObject> GetDecorativeObjectsList(string ContainerName){
			List<DecorativeObject> list = new List<DecorativeObject>();
			
			GameObject go = GameObject.Find(ContainerName);
			if(go == null)
				return list;
			
			foreach(Transform t in go.GetComponentsInChildren<Transform>(true)){
				if(t.transform.parent.gameObject.activeSelf == true && t.tag.ToLower() != "container"){
					DecorativeObject data = new DecorativeObject();
					data.transform = t;
					data.gameObject = t.gameObject;
					data.TransformID = t.GetInstanceID();
					data.renderer = data.gameObject.GetComponent<SpriteRenderer>();

					switch(t.gameObject.tag){
						case "DecorPlant1":
							data.eType = DecorationType.Plant1;
							list.Add(data);
							break;

						case "DecorPlant2":
							data.eType = DecorationType.Plant2;
							list.Add(data);
							break;

						case "Bubble":
							data.eType = DecorationType.RisingBubble;
							list.Add(data);
							break;
					}
				}
			}
			return list;
		}


		/// <summary>
		/// Direct children of the container, each with zero starting velocity.
		/// </summary>
		public List<DiverObject> GetDiverObjectsList(string gameObjectContainerName){
			List<DiverObject> list = new List<DiverObject>();
			
			GameObject go = GameObject.Find(gameObjectContainerName);
			if(go == null){
				Debug.Log ("GetDiverObjectsList could not find divers container named " + gameObjectContainerName);
				return list;
			}
			
			foreach(Transform t in go.transform){
				DiverObject data = new DiverObject();
				data.transform = t;
				data.gameObject = t.gameObject;
				data.renderer = data.gameObject.GetComponent<SpriteRenderer>();
				data.v2Velocity = Vector3.zero;
				list.Add(data);
			}
			
			return list;
		}


		/// <summary>
		/// Direct children only, with no type or velocity set.
		/// </summary>
		public List<LadderObject> GetLadderObjects(string gameObjectContainerName){
			List<LadderObject> list = new List<LadderObject>();
			
			GameObject go = GameObject.Find(gameObjectContainerName);
			if(go == null){
				Debug.Log ("GetLadderObject could not find ladder container named " + gameObjectContainerName);
				return list;
			}
			
			foreach(Transform t in go.transform){
				LadderObject data = new LadderObject();
				data.transform = t;
				data.gameObject = t.gameObject;
				data.renderer = data.gameObject.GetComponent<SpriteRenderer>();
				list.Add(data);
			}
			
			return list;
		}


		/// <summary>
		/// Builds one record per direct child, like the ladder list.
		/// </summary>
		public List<SharkpartObject> GetSharkPartObjects(string gameObjectContainerName){
			List<SharkpartObject> list = new List<SharkpartObject>();
			
			GameObject go = GameObject.Find(gameObjectContainerName);
			if(go == null){
				Debug.Log ("GetSharkPartObjects could not find ladder container named " + gameObjectContainerName);
				return list;
			}
			
			foreach(Transform t in go.transform){
				SharkpartObject data = new SharkpartObject();
				data.transform = t;
				data.gameObject = t.gameObject;
				data.renderer = data.gameObject.GetComponent<SpriteRenderer>();
				list.Add(data);
			}
			
			return list;
		}



		/// <summary>
		/// Returns the direct children's GameObjects unchanged, inactive ones included.
		/// </summary>
		public List<GameObject> GetGameObjectsList(string gameObjectContainerName){
			List<GameObject> list = new List<GameObject>();
			
			GameObject go = GameObject.Find(gameObjectContainerName);
			if(go == null){
				Debug.Log ("GetGameObjectsList could not find container named " + gameObjectContainerName);
				return list;
			}
			
			foreach(Transform t in go.transform){
				list.Add(t.gameObject);
			}
			
			return list;
		}
	}
}
