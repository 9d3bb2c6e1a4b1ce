// Stand-in for the Unity engine: the one class of the post-processing package that
// src/UnityEngine/PostProcessing uses and does not hold.
namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(Object obj)
        {
            Object.DestroyImmediate(obj);
        }
    }
}
