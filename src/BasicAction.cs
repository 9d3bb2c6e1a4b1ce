using System.Collections;

/// <summary>
/// One step of an ActionQueue. Invoke runs as a coroutine and calls queueOfActions.Next when the
/// step is over.
/// </summary>
public abstract class BasicAction
{
    public ActionQueue queueOfActions;

    public abstract IEnumerator Invoke();
}
