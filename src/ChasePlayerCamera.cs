/*
 * A follow camera moved in LateUpdate, after every Update has run. Each frame it either glides to
 * a destination set by SetPosition or follows target under one-way rules kept by the anchors
 * lastPosX and lastPosY. x moves only while the target is at or right of lastPosX, and y follows
 * the target only on the side yHeading selects, holding at the anchor otherwise. Teleport and
 * SetPosition re-anchor both; blocked or playerIsDead stop all movement, while the static
 * inAction, shared by every instance, stops only following.
 */
using UnityEngine;

public class ChasePlayerCamera : MonoBehaviour {
    public Transform target;

    public bool xFreeze;
    public bool yFreeze;

    /// <summary>
    /// Units per second for x following and the changeOnlyY rise; Start also copies it into
    /// changingPositionSpeed as the default glide speed.
    /// </summary>
    public float smooth;

    public float changingPositionSpeed;

    public int framerate;

    public bool changeOnlyY;

    public bool playerIsDead;

    public bool changingPosition;

    /// <summary>
    /// Glide destination with z forced to -10; its y also ends a changeOnlyY rise.
    /// </summary>
    private Vector3 newPos;

    public bool DEBUGMODE;

    public bool xSpawn;
    public bool ySpawnMoveUp;
    public bool ySpawnMoveDown;

    public bool blocked;

    public static bool inAction;

    public Vector2 pos;

    public float yHeading;

    public float lastPosX;
    public float lastPosY;

    private Vector3 realPos;

    private float debugMessageCurrent;

    bool showDebugMessage = true;

    float debugMessageMax = 10;

    void Awake() {
        Application.targetFrameRate = framerate;
    }

    void Start() {
        changingPositionSpeed = smooth;
        // Without DEBUGMODE, pos and the anchors keep their serialized values until Teleport or
        // SetPosition runs.
        if (DEBUGMODE) {
            pos = transform.position;
            lastPosX = pos.x;
            lastPosY = pos.y;
        }
        Application.targetFrameRate = framerate;
    }

    public void Teleport(Vector3 _pos) {
        pos = _pos;
        transform.position = _pos;
        lastPosX = _pos.x;
        lastPosY = _pos.y;
    }

    public void ChangeXFreeze(bool _freeze) {
        xFreeze = _freeze;
    }

    public void ChangeYFreeze(bool _freeze) {
        yFreeze = _freeze;
    }

    public void ChangeYHeading(float _heading) {
        yHeading = _heading;
    }

    /// <summary>
    /// A zero speed keeps the previous changingPositionSpeed rather than stopping the move. Z is
    /// forced to -10.
    /// </summary>
    public void SetPosition(Vector3 _pos, bool _changeOnlyY, float _speed) {
        if (_speed != 0) {
            changingPositionSpeed = _speed;
        }

        newPos = _pos;
        newPos.z = -10;
        pos = newPos;
        changeOnlyY = _changeOnlyY;

        changingPosition = true;
        lastPosX = newPos.x;
        lastPosY = newPos.y;
    }

    /// <summary>
    /// Snaps x and y to the nearest multiple of snapValue and keeps z; with snapValue 0.5, x 1.3
    /// becomes 0.5 × Round(2.6) = 1.5.
    /// </summary>
    Vector3 RoundTransform(Vector3 v, float snapValue) {
        return new Vector3(snapValue * Mathf.Round(v.x / snapValue), snapValue * Mathf.Round(v.y / snapValue), v.z);
    }

    void Update() {
        if (showDebugMessage) {
            debugMessageCurrent += Time.deltaTime;
            if (debugMessageCurrent >= debugMessageMax) {
                showDebugMessage = false;
            }
        }
    }

    void LateUpdate() {
        // blocked is tested first, so it freezes the camera even during a glide or after death.
        if (blocked) {

        } else if (playerIsDead) {
            return;
        } else {

            if (changingPosition) {
                transform.position = Vector3.MoveTowards(transform.position, newPos, changingPositionSpeed * Time.deltaTime);

                // The glide ends once within 0.1 units in the XY plane; lastPosX/Y are re-anchored
                // so normal following resumes from the new spot.
                if (Mathf.Abs(Vector2.Distance(transform.position, newPos)) < 0.1f) {
                    lastPosX = newPos.x;
                    lastPosY = newPos.y;
                    changingPosition = false;
                }
            } else {

                if (!inAction) {
                    if (xFreeze) {
                        pos.x = lastPosX;
                    } else {
                        // Example: lastPosX 5, target x 7, smooth 10 and deltaTime 0.1 move pos.x
                        // from 5 to 6, and the anchor update below then raises lastPosX to 6.
                        if (target.position.x >= lastPosX) {
                            pos.x = Mathf.MoveTowards(pos.x, target.position.x, smooth * Time.deltaTime);
                        }
                    }

                    if (yFreeze) {
                        pos.y = lastPosY;
                    } else {
                        // With yHeading above zero the camera follows upward moves instantly and
                        // holds at lastPosY when the target drops; zero or below mirrors this for
                        // downward moves.
                        if(yHeading > 0) {
                            if (target.position.y >= lastPosY) {
                                pos.y = target.position.y;
                            } else {
                                pos.y = lastPosY;
                            }

                        } else {
                            if (target.position.y >= lastPosY) {
                                pos.y = lastPosY;
                            } else {
                                pos.y = target.position.y;
                            }
                        }
                    }
                    // Adds smooth × deltaTime on top of the y chosen above and clears itself once
                    // pos.y reaches newPos.y.
                    if (changeOnlyY) {
                        pos.y += smooth * Time.deltaTime;
                        if (pos.y >= newPos.y) {
                            changeOnlyY = false;
                        };
                    }

                    transform.position = new Vector3(pos.x, pos.y, -10);

                    // The anchor moves only when the target is past it in the heading direction,
                    // and it takes the camera's y, not the target's.
                    if (yHeading > 0) {
                        if (target.position.y > lastPosY) {
                            lastPosY = transform.position.y;
                        }
                    } else {
                        if (target.position.y < lastPosY) {
                            lastPosY = transform.position.y;
                        }
                    }

                    if (target.position.x > lastPosX) {
                        lastPosX = transform.position.x;
                    }
                }
            }
        }
    }
}
