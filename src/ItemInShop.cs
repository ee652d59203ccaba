/*
 * Defines shared enums for item names and player states, plus a shop slot that draws a random item
 * asset from its Shop on start, shows the asset's name, description and sprite, and can be picked
 * once. Picking it makes the Shop remove the other slots and load the arena, then adds the asset
 * to the inventory.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public interface ENUMSContainer
{
    public enum ItemsName
    {
        Soap,
        Bleach,
        Pods,
        DoubleWand,
        Sponge,


    }
    public enum PlayerStates
    {
        Idle,
        Moving,
        Dead

    }
}
public class ItemInShop : MonoBehaviour 

{   
    [SerializeField]
    private int itemID = 0;
    [SerializeField]
    private Shop Shop;
    [SerializeField]
    private Animator animator;
    [Header("Banner Elemnts")]
    private ItemInShopSO currentItemInfoSO;
    [SerializeField]
    private ItemInShopSO[] itemInfoSO;
    [SerializeField]
    private TextMeshProUGUI itemNameText;
    [SerializeField]
    private TextMeshProUGUI itemDescriptionText;
    [SerializeField]
    private Image itemImage;
    [SerializeField]
    private AudioSource popSoundEffect;
    [SerializeField]
    private AudioSource popSoundEffect2;

    public bool isItemPicakble = false;


    // Start is called before the first frame update
    void Start()
    {
         currentItemInfoSO = Shop.GenerateItem();
        itemNameText.text =  currentItemInfoSO.itemName.ToString();
        itemDescriptionText.text = currentItemInfoSO.itemDescription;
        itemImage.sprite = currentItemInfoSO.itemImage;
        isItemPicakble = true;
    }



    // Update is called once per frame
    void Update()
    {
    }

    public void AddItemToInventory()
    {
        if (isItemPicakble)
        {
            Shop.PickupItem(itemID);
            isItemPicakble = false;
            Inventory.InventoryInstance.AddItem(currentItemInfoSO);
        } 
    }
    public void RemoveItemFromShop()
    {
        animator.Play("RemoveItemFromShop");
        isItemPicakble = false;
        // Random.Range with ints excludes 5, so 0, 2 or 4 (three of five) play the first sound and
        // 1 or 3 play the second.
        if (Random.Range(0,5) %2 == 0)
            popSoundEffect.Play();
        else
            popSoundEffect2.Play();
    }
    public void OnHoverEnter()
    {
        this.transform.localScale = new Vector3(3.5f, 3.5f, 3.5f);
    }
    public void OnHoverExit()
    {
        this.transform.localScale = new Vector3(3f, 3f, 3f);  
    }
}
