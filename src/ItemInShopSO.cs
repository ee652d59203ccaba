/*
 * Data asset describing one shop item: its name enum value, description text and sprite.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ItemInshop", menuName = "ScriptableObjects/ItemInshop", order =1 )]
public class ItemInShopSO : ScriptableObject
{
    public ENUMSContainer.ItemsName itemName;
    public string itemDescription;
    public Sprite itemImage;
   


    }
