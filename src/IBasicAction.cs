/*
 * Declares a contract of two parameterless calls, Invoke and Done, for implementers.
 */
using UnityEngine;

public interface IBasicAction
{
    void Invoke();
    void Done();
}
