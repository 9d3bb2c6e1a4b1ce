// Stand-in for the Unity engine: RectTransform, the transform of UI objects. There is no layout
// here, so the anchored position is the x and y of the local position.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
