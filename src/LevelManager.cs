using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Turns on one random layout, spawns an enemy at each of its spawn points, and goes to the shop
/// once every enemy has died.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;

    [SerializeField]
    private List<GameObject> Layouts = new List<GameObject>(); // define all the different layouts
    private List<GameObject> enemySpawnPoints = new List<GameObject>(); // define all the enemySpawnPoints
    private List<GameObject> spawnedEnemies = new List<GameObject>(); // list of spawned enemies
    private int spawnedEnemyCount;
    GameObject currentLayout; //track current layout in scene

    [SerializeField]
    private GameObject[] enemySpawnPointsLayouts;
    [SerializeField]
    private GameObject[] backgrounds;

    private void Awake()
    {
        if (instance == null) { instance = this; }
        else
        {
            Destroy(gameObject);
        }
    }
    private void Start()
    {
        // The clamp keeps the index within backgrounds whatever the beaten count is.
        backgrounds[Mathf.Clamp(StatsManager.instance.levelBeatenCount, 0, backgrounds.Length - 1)].SetActive(true);
        currentLayout = LoadRandomLayout();
        Cursor.lockState = CursorLockMode.Locked;  // lock our cursor
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.G))
        {
            LoadRandomLayout(); 
        }
    }

    private GameObject LoadRandomLayout() // to select a random layout to the level
    {
        // Layouts and enemySpawnPointsLayouts are matched by index, so both lists must be the same
        // length and in the same order.
        int layoutIndex = Random.Range(0, Layouts.Count);
        if (currentLayout != null)
        {
            currentLayout.SetActive(false);
        }
        Layouts[layoutIndex].SetActive(true);
        currentLayout = Layouts[layoutIndex];
        SpawnEnemies(layoutIndex);
        return currentLayout;
    }

    void SpawnEnemies(int layoutIndex)
    {
        enemySpawnPoints.Clear();
        for (int i = 0; i < enemySpawnPointsLayouts[layoutIndex].transform.childCount; i++)
        {
            Transform child = enemySpawnPointsLayouts[layoutIndex].transform.GetChild(i);
            enemySpawnPoints.Add(child.gameObject); // every child of the layout is an enemySpawnPoint we add to our list
        }
        // One enemy comes from each spawn point; enemies still alive from an earlier layout stay
        // counted, so this count is the number of deaths needed to win.
        spawnedEnemyCount += enemySpawnPoints.Count;

        foreach (GameObject spawnPoint in enemySpawnPoints)
        {
            GameObject newEnemy = spawnPoint.GetComponent<EnemySpawnPoint>().SpawnEnemy(); // spawns one random enemy at this spawn point
            spawnedEnemies.Add(newEnemy); // add it to our list
        }
    }

    public void OnEnemyDeathHandler()
    {
        // Every Enemy subscribes here in Start, so each death lowers the count once.
        spawnedEnemyCount--; // every time an enemy dies the count goes down
        if (spawnedEnemyCount <= 0 && PlayerFSM.instance.HP > 0) // if all enemies are dead and the player lives
        {
            WinLevel();
        }
    }

    void WinLevel()
    {
        // The beaten count stops at 3.
        if(StatsManager.instance.levelBeatenCount < 3)
        { 
            StatsManager.instance.levelBeatenCount++; 
        }
        // Stats are saved before the scene changes, while PlayerFSM.instance still exists.
        LoadPlayerStatsToManager();
        StartCoroutine(WaitUntilLoadShop());
    }
    void LoadPlayerStatsToManager()
    {
        StatsManager.instance.playerHP = PlayerFSM.instance.HP;
        StatsManager.instance.playerDamage = PlayerFSM.instance.damage;
        StatsManager.instance.playerBaseFireRate = PlayerFSM.instance.baseFireRate;
        StatsManager.instance.playerMovementSpeed = PlayerFSM.instance.MovementSpeed;

    }
    private IEnumerator WaitUntilLoadShop()
    {
        // The delay lets the death effects play before the shop loads.
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("Shop");
    }

}
