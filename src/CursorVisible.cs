/*
 * Makes the mouse cursor visible when this object starts.
 */
using UnityEngine;

public class CursorVisible : MonoBehaviour 
{
	private void Start () 
	{
		Cursor.visible = true;
	}
}
