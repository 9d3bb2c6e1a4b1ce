/*
 * Runs BasicAction objects one at a time in first-in, first-out order, and registers itself as
 * Manager.actionQueue in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionQueue : MonoBehaviour
{
    private List<BasicAction> actions;
    private BasicAction m_lastAction;


    private void Awake()
    {
        Manager.actionQueue = this;
        actions = new List<BasicAction>();
        m_lastAction = null;
    }

    public void Push(BasicAction action)
    {
        actions.Add(action);
        // A null m_lastAction means nothing is running, so the action starts at once; otherwise it
        // waits in the list.
        if (m_lastAction == null)
        {
            Next();
        }
    }

    public void Next()
    {
        // Clearing m_lastAction on an empty list lets the next Push start right away. Otherwise
        // the queue only moves on when Next is called again, and each action receives this queue
        // through queueOfActions.
        if (actions.Count == 0)
        {
            m_lastAction = null;
            return;
        }
        BasicAction action = actions[0];
        actions.RemoveAt(0);
        m_lastAction = action;
        m_lastAction.queueOfActions = this;

        StartCoroutine(m_lastAction.Invoke());
    }

    public void LoadAction(ActionContainer _actionContainer)
    {
        // Each XML entry is matched by type to a dialogue, camera or spawn action, and other types
        // are skipped. The first push can start running before the rest have loaded.
        foreach (ActionXML actionBasic in _actionContainer.Actions)
        {
            DialogueActionXML dialogueAction = actionBasic as DialogueActionXML;
            if (dialogueAction != null)
            {
                Push(new DialogueAction(dialogueAction.message, dialogueAction.avatarName, dialogueAction.pause));
                continue;
            }

            CameraActionXML cameraAction = actionBasic as CameraActionXML;
            if (cameraAction != null)
            {
                Push(new CameraAction(Camera.main.transform, cameraAction.targetPos, cameraAction.speed, cameraAction.lockPlayer, cameraAction.lockCamera));
                continue;
            }

            SpawnActionXML spawnAction = actionBasic as SpawnActionXML;
            if (spawnAction != null)
            {
                Push(new SpawnAction(spawnAction.prefabName, spawnAction.pos, spawnAction.lookDir, spawnAction.aggr));
                continue;
            }
        }
    }
}
