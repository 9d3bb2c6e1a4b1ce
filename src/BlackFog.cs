/*
 * Controls fog covering an area made of child VisibilityTrigger objects. At Start it gathers one
 * trigger from every direct child and covers the area. PlayerEnterArea reveals the area by hiding
 * the fog sprites and activating their enemies; PlayerLeaveArea brings the fog back and
 * deactivates them.
 */
using System.Collections.Generic;
using UnityEngine;


public class BlackFog : MonoBehaviour
    {
        List<VisibilityTrigger> listOfTriggers;

        
        void Start()
        {
            listOfTriggers = new List<VisibilityTrigger>();
            SetupTriggers();
            SetVisible(false);
        }

        void SetupTriggers ()
        {
            foreach (Transform child in transform)
            {
                // Every direct child is expected to carry a VisibilityTrigger and a
                // SpriteRenderer, because SetVisible uses both without checks.
                listOfTriggers.Add(child.GetComponent<VisibilityTrigger>());
            }
        }
        
        void SetVisible (bool _status)
        {
            foreach (VisibilityTrigger vt in listOfTriggers)
            {
                // The fog sprite is shown while the area is not visible and hidden once it is.
                vt.GetComponent<SpriteRenderer>().enabled = !_status;
                vt.GetComponent<SpriteRenderer>().sortingOrder = 25;
                if (_status)
                {
                    // Revealed triggers move to z 3; covered ones sit at z 1.
                    vt.transform.position = new Vector3(vt.transform.position.x, vt.transform.position.y, 3);
                }
                else
                {
                    vt.transform.position = new Vector3(vt.transform.position.x, vt.transform.position.y, 1);
                }
                
                vt.SetAllEnemiesActive(_status);
            }
        }

        bool IsRoomVisible ()
        {
            // Returns true as soon as any trigger reports the player inside, and false for an
            // empty list.
            foreach (VisibilityTrigger child in listOfTriggers)
            {
                if (child.isPlayerInRoom)
                {
                    return true;
                }
            }
            return false;
        }

        public void PlayerLeaveArea ()
        {
            SetVisible(false);
        }

        public void PlayerEnterArea ()
        {
            SetVisible(true);
        }
    }
