/*
 * Holds the scene object, renderer and color for level text.
 */
using UnityEngine;

namespace Assets.Logic.GameObjects
{  
    public class LevelTextObject
    {
        public GameObject gameObject;
        public SpriteRenderer renderer;
        public Color color;
    }
}
