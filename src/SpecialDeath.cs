using UnityEngine;

public class SpecialDeath : MonoBehaviour //спецэффект при смерти объекта (раздавил падающий сундук, разрезала пила и т.д.) Взяв ссылку на него, объект можно красиво уничтожить
{

    public delegate void Del(GameObject _go);
    public Del myDelegate;

    // Use this for initialization
    void Start()
    {

    }

    //оповещение куда нужно о смерти объекта
    public void Initialize(GameObject _go)
    {
        // myDelegate is a plain field. Assigning with = replaces earlier handlers, and += keeps
        // them.
        if (myDelegate != null)
            myDelegate(_go);
    }
}
