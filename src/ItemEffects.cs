using UnityEngine;

/// <summary>
/// Applies the single inventory item's bonus to the shared StatsManager values, and does nothing
/// when there is no inventory or the slot is empty.
/// </summary>
public class ItemEffects : MonoBehaviour
{
    public void ApplyItemEffect()
    {
        if (Inventory.InventoryInstance != null && Inventory.InventoryInstance.inventorySlot != null)
        {
            switch (Inventory.InventoryInstance.inventorySlot.itemName)
            {
                case ENUMSContainer.ItemsName.Sponge: break;
                case ENUMSContainer.ItemsName.Soap:
                    // These add to StatsManager, so each call stacks. PlayerFSM calls this at
                    // Start before copying StatsManager values, so the bonus already shows in the
                    // same scene.
                    StatsManager.instance.playerMovementSpeed += 1;
                    break;
                case ENUMSContainer.ItemsName.Bleach:
                    StatsManager.instance.playerDamage += 1;
                    break;
                case ENUMSContainer.ItemsName.Pods:
                    // Only heals below max HP, so healing never goes past it.
                    if (StatsManager.instance.playerHP < StatsManager.instance.playerMaxHP) { 
                    StatsManager.instance.playerHP += 1;
                    Debug.Log("Heal");
                        }
                    break;
                case ENUMSContainer.ItemsName.DoubleWand:
                    // The flag stays on in StatsManager; PlayerFSM reads it in LoadStats to fire a
                    // second bubble per shot.
                    StatsManager.instance.isDoubleShotOn = true;
                    Debug.Log("StatsManagerDoubleshot");

                    break;
                default: break;
            }
        }
    }
}
