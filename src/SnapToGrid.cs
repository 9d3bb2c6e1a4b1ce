/*
 * Declares an empty component that is marked to execute in edit mode as well as in play mode.
 */
using UnityEngine;
[ExecuteInEditMode]
public class SnapToGrid : MonoBehaviour
{
}
