// Stand-in for the engine's Shader: a named handle.
namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            var shader = new Shader();
            shader.name = name;
            return shader;
        }
    }
}
