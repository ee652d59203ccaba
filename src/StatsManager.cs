/*
 * Holds player stats that persist across scene loads. Awake sets them to defaults, and ResetStats
 * restores those defaults and also destroys the Inventory instance.
 */
using UnityEngine;

public class StatsManager : MonoBehaviour
{
    public static StatsManager instance;
    public int levelBeatenCount;

    public int playerHP;
    public int playerMaxHP;
    public int playerDamage;
    public float playerBaseFireRate;
    public float playerMovementSpeed;
    public bool isDoubleShotOn;

    void Awake()
    {
        playerHP = 3;
        playerMaxHP = 3;
        playerDamage = 2;
        playerBaseFireRate = 0.5f;
        playerMovementSpeed = 5f;
        isDoubleShotOn = false;
        // The defaults are written before the singleton check, so a duplicate only changes its own
        // fields and the existing instance keeps its current stats.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {   
    }
    public void ResetStats()
    {
         playerHP = 3;
        playerMaxHP = 3;
        playerDamage = 2;
        playerBaseFireRate = 0.5f;
        playerMovementSpeed = 5f;
        isDoubleShotOn = false;
        Destroy(Inventory.InventoryInstance);
    }
}
