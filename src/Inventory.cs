using UnityEngine;

/// <summary>
/// Keeps one item slot across scene loads. The first instance becomes the static InventoryInstance
/// and survives loads, a later copy removes only this component, and AddItem overwrites the slot so
/// only the last item is kept.
/// </summary>
public class Inventory : MonoBehaviour
{
    public static Inventory InventoryInstance { get; private set; }
    public ItemInShopSO inventorySlot;

    private void Awake()
    {
        if (InventoryInstance != null && InventoryInstance != this)
        {
            Destroy(this);
            return;
        }
        InventoryInstance = this;
        DontDestroyOnLoad(gameObject); //We want to keep the information about the player's stats between scenes
    }
    private void Start()
    {
        
    }
    private void Update()
    {
        
    }
    public void AddItem(ItemInShopSO item)
    {
        inventorySlot = item;
    }
}
