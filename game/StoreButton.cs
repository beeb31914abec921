/*
 * Prices and buys one upgrade, whose level from 0 to 4 is saved in PlayerPrefs under m_UpgradeName
 * and paid for from UserMoney. On enable and after each purchase, it colours its first four
 * children by level and refreshes the price tag. A purchase then asks StoreManager to refresh
 * every button.
 */
using UnityEngine;

public class StoreButton : MonoBehaviour 
{
    const int BASECOST = 450;

    const int BASEPOWER = 5;

    public string m_UpgradeName;
    

    public TextMesh m_PriceTag;

    void OnEnable()
    {
       
        InitaliseButtons();
    }
    
    

    public bool CanBuy()
    {

        return ItemCost() <= PlayerPrefs.GetInt("UserMoney", 0);
    }

    void InitaliseButtons()
    {
        // Child i gets the unlocked material when i < level: at level 2, children 0 and 1 are
        // marked.
        for(int i = 0; i < 4; i++)
        {
            transform.GetChild(i).GetComponent<MeshRenderer>().material = i < PlayerPrefs.GetInt(m_UpgradeName, 0) ? StoreManager.Instance.m_LevelUnlockMaterials[1] : StoreManager.Instance.m_LevelUnlockMaterials[0];
        }

        if(MaxReached())
        {
            m_PriceTag.text = "MAX";
        }
        else
        {
            m_PriceTag.text = "£" + ItemCost().ToString();
        }

    }

    public void PurchaseItem()
    {
        if (CanBuy() && !MaxReached())
        {
            MusicManager.Instance.PlaySfx(2);
            int _currentcash = PlayerPrefs.GetInt("UserMoney", 0) - ItemCost();
            PlayerPrefs.SetInt("UserMoney", _currentcash);
            int _Level = PlayerPrefs.GetInt(m_UpgradeName, 0) + 1;
            PlayerPrefs.SetInt(m_UpgradeName, _Level);
            InitaliseButtons();
            StoreManager.Instance.CheckIfButtonsWork();
        }
    }

    public bool MaxReached()
    {
        return PlayerPrefs.GetInt(m_UpgradeName, 0) == 4;
    }

    int ItemCost()
    {
        // Level 0 costs 100; otherwise the cost is 450 + 5^(level+1), so level 1 → 475, level 2 →
        // 575 and level 3 → 1075.
        return PlayerPrefs.GetInt(m_UpgradeName, 0) > 0 ? BASECOST + (int)Mathf.Pow(BASEPOWER, PlayerPrefs.GetInt(m_UpgradeName, 0) + 1) : 100;
    }
}
