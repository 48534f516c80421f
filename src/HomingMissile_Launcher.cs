/*
 * Flies a spawned missile at the nearest enemy. Start gathers the Enemy-tagged objects once and
 * tweens the missile out from the launcher for 0.5 s. onCompletePart1 then aims it at the chosen
 * target and tweens it there over 1 s. pickTarget runs every LateUpdate, dropping destroyed
 * enemies and moving the marker (each enemy's first child) to the one closest to the launcher.
 * With no enemies left, the target falls back to the player's fourth child. Any collision ends the
 * flight with explosion prefabs and self-destruction.
 */
using UnityEngine;

public class HomingMissile_Launcher : MonoBehaviour
{

    public GameObject closestTarget;
    public GameObject rocketLauncher;
    public GameObject explosiveDamage;
    public GameObject explosion;
    public GameObject noTarget;

    public GameObject[] enemiesInScene;

    private GameObject nearestEnemy;

    public float velocity;
    public bool enemyFound;
    void Start()
    {
        enemiesInScene = GameObject.FindGameObjectsWithTag("Enemy");
        rocketLauncher = GameObject.FindWithTag("Launcher");

        // no target
        noTarget = GameObject.FindGameObjectWithTag("Player").transform.GetChild(3).gameObject;

        pickTarget();

        // Rise is 0.5 s; onCompletePart1 then aims at whatever target pickTarget last picked.
        iTween.MoveTo(gameObject,
    iTween.Hash("x", rocketLauncher.transform.position.x + (Random.Range(10, 11) * (Time.deltaTime)),
    "y", rocketLauncher.transform.position.y + (Random.Range(10, 13) * (Time.deltaTime)),
    "z", rocketLauncher.transform.position.z + Random.Range(10, 12), "time", 0.5f,
    "oncomplete", "onCompletePart1"));
    }

    
    void LateUpdate()
    {
        pickTarget();
      

    }

    void onCompletePart1()
    {

        transform.LookAt(closestTarget.transform);

        // Target coordinates are read once here, so the missile flies to where the target was when
        // the rise ended rather than following it.
        iTween.MoveTo(gameObject, iTween.Hash("x", closestTarget.transform.position.x,
    "y", closestTarget.transform.position.y,
    "z", closestTarget.transform.position.z, "time", 1f));

    }


    void pickTarget()
    {

        // Destroyed enemies drop out of the list, so only live ones are measured and marked.
        enemiesInScene = System.Array.FindAll(enemiesInScene, enemy => enemy != null);
        if (enemiesInScene.Length > 0)
        {
            closestTarget = findClosestTarget();
            enemyFound = true;
            closestTarget.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            closestTarget = noTarget;
            enemyFound = false;
        }
    }



    GameObject findClosestTarget()
    {
        float distance = Mathf.Infinity;


        for (int i = 0; i < enemiesInScene.Length; i++)
        {

            // Distance is measured from the launcher, not the missile, and compared squared to
            // skip the square root.
            Vector3 diff = enemiesInScene[i].transform.position - rocketLauncher.transform.position;
            float curDestance = diff.sqrMagnitude;
            if (curDestance < distance)
            {
                nearestEnemy = enemiesInScene[i];
                distance = curDestance;
            }

        }
        // All markers are cleared before the nearest one is lit, so only one enemy is marked at a
        // time.
        for (int x = 0; x < enemiesInScene.Length; x++)
        {
            enemiesInScene[x].transform.GetChild(0).gameObject.SetActive(false) ;
        }

        nearestEnemy.transform.GetChild(0).gameObject.SetActive(true);
        return nearestEnemy;
    }
    void OnCollisionEnter(Collision col)
    {

        if (col.transform.CompareTag("Enemy"))
        {
            // Enemy hits take 300 through the general damage path. The missile is destroyed on any
            // collision, whether or not it hit an enemy.
            col.transform.GetComponent<HealthManager>().applyDamage(300);
        }

        if (enemyFound)
        {
            nearestEnemy.transform.GetChild(0).gameObject.SetActive(false);
        }
        Instantiate(explosiveDamage, transform.position, transform.rotation);
        Instantiate(explosion, transform.position, transform.rotation);

        Destroy(gameObject);



    }
}
