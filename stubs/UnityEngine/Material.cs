// Stand-in for UnityEngine: Material, a holder of a colour and named float properties.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private Dictionary<string, float> floats = new Dictionary<string, float>();

        // The Renderer whose Renderer.material made this copy, if any.
        internal Renderer owner;

        public Color color { get; set; } = Color.white;

        // Host side: a material asset of that name.
        public Material(string name)
        {
            this.name = name;
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            floats = new Dictionary<string, float>(source.floats);
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }
    }
}
