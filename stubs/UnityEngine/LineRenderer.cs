// Stand-in for the Unity engine: LineRenderer, a list of world-space points; its bounds enclose
// them unless the host sets localBounds.
namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        Vector3[] points = { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1f) };

        public int positionCount
        {
            get { return points.Length; }
            set
            {
                Vector3[] resized = new Vector3[value];
                for (int i = 0; i < value && i < points.Length; i++)
                    resized[i] = points[i];
                points = resized;
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= points.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            points[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return index >= 0 && index < points.Length ? points[index] : new Vector3(0f, 0f, 0f);
        }

        public override Bounds bounds
        {
            get
            {
                if (localBoundsSet)
                    return base.bounds;
                if (points.Length == 0)
                    return new Bounds(transform.position, new Vector3(0f, 0f, 0f));
                // The box encloses the points only, with no room for line width, unlike Unity,
                // whose bounds come from the built line mesh.
                Vector3 min = points[0], max = points[0];
                foreach (Vector3 p in points)
                    Encapsulate(ref min, ref max, p);
                return FromMinMax(min, max);
            }
        }
    }
}
