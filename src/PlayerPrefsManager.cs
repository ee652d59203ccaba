/*
 * Seeds default movement speed, HP, attack speed and damage values in PlayerPrefs, writing each
 * key only when it is not already stored.
 */
using UnityEngine;
using TMPro;

public class PlayerPrefsManager : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
    void ResetPlayerPrefs()
    {
        if(!PlayerPrefs.HasKey("MovementSpeed"))
        {
            // Existing saved values are left untouched; e.g. a stored HP of 5 stays 5.
            PlayerPrefs.SetFloat("MovementSpeed", 1);
        }
        if (!PlayerPrefs.HasKey("HP"))
        {
            PlayerPrefs.SetInt("HP", 3);
        }
        if (!PlayerPrefs.HasKey("AttackSpeed"))
        {
            PlayerPrefs.SetFloat("AttackSpeed", 1);
        }
        if (!PlayerPrefs.HasKey("Damage"))
        {
            PlayerPrefs.SetFloat("Damage", 1);
        }
    }
}
