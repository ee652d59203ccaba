/*
 * Shows player hit points as icon objects, one per point, with the count read from StatsManager at
 * start and from PlayerFSM.instance whenever GetHPFromPlayer runs. UpdateHP turns on the first
 * currentHP icons, and each icon from index 2 down to currentHP pops and is hidden 0.4 seconds
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour
{
    public static HUD instance;
    [SerializeField]
    private GameObject[] HP;
    private int currentHP;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // Only one singleton instance should exist in the scene.
          
        }
        else
        {
            Destroy(gameObject);
        }
    }
    void Start()
    {
        currentHP = StatsManager.instance.playerHP;
        UpdateHP();
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void GetHPFromPlayer()
    {
        currentHP = PlayerFSM.instance.HP;
        UpdateHP();
    }
    public void UpdateHP()
    {
        if(currentHP>=0)
        {
            for(int i = 0; i<currentHP;i++)
            {
                HP[i].gameObject.SetActive(true);  
            }
            // Indices 0 to 2 are touched, so HP needs at least three entries; e.g. currentHP 1
            // keeps icon 0 and pops icons 2 and 1.
            for(int i = 2; i>=currentHP; i--)
            {
                Debug.Log("CurrentHP:" + currentHP);
                HP[i].GetComponent<Animator>().Play("HPPop");
                StartCoroutine(WaitUntilDisableHP(i));
            }
        }
    }
    IEnumerator WaitUntilDisableHP(int index)
    {
        yield return new WaitForSeconds(0.4f);
        HP[index].gameObject.SetActive(false);
    }
}
