/*
 * Runs the item shop: each slot asks GenerateItem for a distinct asset, and picking one slot
 * removes every other slot and then loads the Arena scene after sceneTransitionTime seconds. The
 * cursor is unlocked on start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Shop : MonoBehaviour
{
    [SerializeField]
    private ItemInShop[] Items;
    [SerializeField]
    private float sceneTransitionTime = 1.0f;

    [SerializeField]
    private List<ItemInShopSO> itemInfoSOPool = new List<ItemInShopSO>(); 
    // Start is called before the first frame update
    void Start()
    {
        Cursor.lockState = CursorLockMode.None;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void LoadSceneArena()
    {
        StartCoroutine(WaitBeforeLoadArena());
    }
   
    public void PickupItem(int itemPickedID)
    {
        for (int i = 0;i<Items.Length; i++)
        {
            if(i!=itemPickedID)
            {
                DisableItem(i);
            }
        }
    
        LoadSceneArena();
    }

    private void DisableItem(int index)
    {
        Items[index].RemoveItemFromShop();
    }

    IEnumerator WaitBeforeLoadArena()
    {
        yield return new WaitForSeconds(sceneTransitionTime);
        SceneManager.LoadScene("Arena");
    }

    public ItemInShopSO GenerateItem()
    {
        // Removing the drawn asset stops later calls from returning it again; an empty pool makes
        // this lookup throw.
        ItemInShopSO info =  itemInfoSOPool[Random.RandomRange(0,itemInfoSOPool.Count)];
        itemInfoSOPool.Remove(info);
        return info;
    }
}
