/*
 * Stand-in for the Unity engine (UnityEngine): sprites and their renderers. Nothing is drawn; a
 * renderer keeps the sprite, colour and enabled flag that the scripts give it, and a sprite is a
 * blank placeholder with a name.
 */
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool enabled = true;
    }
}
