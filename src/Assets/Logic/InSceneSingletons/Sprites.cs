/*
 * Holds sprite arrays assigned in the Unity inspector and publishes the component through a static
 * accessor that Awake sets, so managers can fetch animation frames by index. Code that reads
 * SingleInstance before this component's Awake runs gets null.
 */
using UnityEngine;

namespace Assets.Logic.InSceneSingletons
{
	public class Sprites : MonoBehaviour
	{
        private static Sprites singleInstance;

        public Sprite[] Player;
        
        public Sprite[] EnemySub;
        public Sprite[] EnemyShark;
        public Sprite[] EnemyJellyfish;
        public Sprite[] EnemyStingray;
       
        public Sprite[] DecorPlant1;
        public Sprite[] DecorPlant2;

        public Sprite[] PlayerBullet;
        public Sprite[] EnemyBullet;

        public Sprite[] Diver;
        
        public Sprite[] LevelNumbers;

        public Sprite[] LadderParts;
        public Sprite[] SharkParts;

        public Sprite[] RisingBubbles;

        public Sprite[] WaterSurface;

        public Sprite[] ScoreDigits;

        void Awake()
        {
            singleInstance = this;
        }
        public static Sprites SingleInstance
        {
            get
            {
                return singleInstance;
            }
        }
	}
}
