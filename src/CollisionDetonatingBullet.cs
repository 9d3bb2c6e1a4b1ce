/*
 * Bursts into two shrapnel bullets when it touches a Player-tagged trigger or reaches
 * heightOfDetonating, where it is first clamped to that height. Leaving view destroys it with no
 * burst. Both paths detach and stop its particle system first, so those particles are not
 * destroyed along with it.
 */
using UnityEngine;

public class CollisionDetonatingBullet : MonoBehaviour {
    public ParticleSystem particles;

    public GameObject bulletPrefab;

    public float speedOfShrapnel;
    public float heightOfDetonating;

    void Start() {

    }

    void OnBecameInvisible() {
        particles.gameObject.transform.parent = null;
        particles.Stop();
        Destroy(this.gameObject);
    }

    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.CompareTag("Player")) {
            Detonate();
        }
    }

    void Detonate() {
        Shoot(0, true);
        Shoot(180, false);
        particles.gameObject.transform.parent = null;
        particles.Stop();
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Needs an EnemyBulletThick on the prefab; the 0° bullet is mirrored on x while the 180° one
    /// is not, and both get speedOfShrapnel with self-guiding off.
    /// </summary>
    void Shoot(float _angle, bool mirror) {
        GameObject newObject;
        newObject = Instantiate(bulletPrefab, transform.position, Quaternion.Euler(0, 0, _angle));

        newObject.GetComponent<EnemyBulletThick>().selfGuidedAtSpawn = false;
        newObject.GetComponent<EnemyBulletThick>().speed = speedOfShrapnel;

        if (mirror) {
            newObject.transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    void Update() {
        if (transform.position.y <= heightOfDetonating) {
            Vector2 pos = transform.position;
            pos.y = heightOfDetonating;
            transform.position = pos;
            Detonate();
        }
    }
}
