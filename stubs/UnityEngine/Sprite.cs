// Stand-in for the engine's Sprite: the texture it was made from.
namespace UnityEngine
{
    public class Sprite : Object
    {
        internal Sprite()
        {
        }

        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            var sprite = new Sprite();
            sprite.texture = texture;
            return sprite;
        }
    }
}
