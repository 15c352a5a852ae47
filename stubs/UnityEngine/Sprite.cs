// Stand-in for UnityEngine: Sprite, a named image placeholder.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        // Host side: a blank sprite of that name.
        public static Sprite Create(string name)
        {
            Sprite sprite = new Sprite();
            sprite.name = name;
            return sprite;
        }
    }
}
