// The Unity stand-in: UnityEngine.Shader, a name only (Find gives one shader object per name).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static Dictionary<string, Shader> ms_Shaders = new Dictionary<string, Shader>();

        public int renderQueue = 2000;

        public static Shader Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            Shader s;
            if (!ms_Shaders.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                ms_Shaders[name] = s;
            }
            return s;
        }
    }
}
