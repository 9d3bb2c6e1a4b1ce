/*
 * Holds one inspector-set Color and has no behaviour of its own.
 */
using UnityEngine;

public class ColorHolderDEBUG : MonoBehaviour
{

    public Color lndfkjg;

}
