/*
 * Instantiates one randomly picked prefab from its list at this object's position.
 */
using UnityEngine;

public class EnemySpawnPoint : MonoBehaviour
{
    [SerializeField]
    private GameObject[] EnemyToSpawn;





    private void Start()
    {
        
    }


    private void Update()
    {
        
    }




    public GameObject SpawnEnemy()
    {
        // The upper bound is exclusive, so with 3 prefabs the index is 0, 1 or 2.
        int randomEnemy = Random.RandomRange(0, EnemyToSpawn.Length); // (inclusively, exclusively) 

        return Instantiate(EnemyToSpawn[randomEnemy], transform.position, Quaternion.identity);
    }


}
