/*
 * Runs the upgrade store screen as a singleton that shows the saved money, sets each StoreButton's
 * material and layer, and turns mouse presses into purchases. Update pushes down a layer-8 button
 * under a fresh press. StoreButtonDown then follows the held mouse and buys through
 * StoreButton.PurchaseItem if the button is still down on release. CheckIfButtonsWork keeps only
 * affordable, unmaxed buttons on layer 8, so the raycast can't press the others. HomeButton and
 * PlayButton play the leave animation and hand control to GameManager.
 */
using UnityEngine;
using System.Collections;

public class StoreManager : MonoBehaviour 
{
    static StoreManager instance;

    public GameManager m_GM;

    public Material[] m_LevelUnlockMaterials;

    public Material[] m_ButtonMaterials;

    public StoreButton[] m_StoreButtons;

    public UnityEngine.UI.Text m_CurrentMoney;

    bool m_SimulatingClick;

    public Animator m_Anim;

    public static StoreManager Instance { get { return instance; } }
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            m_Anim = GetComponent<Animator>();
        }
        else
        {
            // On a duplicate, only this component is destroyed; its GameObject stays.
            DestroyImmediate(this);
        }
    }

    void OnEnable()
    {


        CheckIfButtonsWork();
        // Button states are refreshed before the enter animation plays, so they match the current
        // money.
        m_Anim.Play("StoreEnter");
    }
	
	// Update is called once per frame
	void Update ()
    {

        RaycastHit hit;
        if(!m_SimulatingClick && Input.GetMouseButtonDown(0) && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, 1 << 8))
        {
            // z = 0 with m_ButtonMaterials[1] is the pressed look, and z = 0.144 with [0] is the
            // raised one.
            hit.transform.localPosition = new Vector3(hit.transform.localPosition.x, hit.transform.localPosition.y, 0);
            hit.transform.GetComponent<MeshRenderer>().material = m_ButtonMaterials[1];
            StartCoroutine(StoreButtonDown(hit.transform));
        }
	}

    IEnumerator StoreButtonDown(Transform trans)
    {
        m_SimulatingClick = true;
        bool _Down = true;
        MusicManager.Instance.PlaySfx(4);
        // Moving off every layer-8 collider raises the button, and moving back onto it presses it
        // again with a sound. Passing over a different layer-8 button changes nothing.
        while(Input.GetMouseButton(0))
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, 1 << 8))
            {
                if(!_Down && hit.transform == trans)
                {
                    MusicManager.Instance.PlaySfx(4);
                    _Down = true;
                    trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, 0);
                    trans.GetComponent<MeshRenderer>().material = m_ButtonMaterials[1];

                
                 }
            }
            
            else if (_Down)
            {
                _Down = false;
                trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, 0.144f);
                trans.GetComponent<MeshRenderer>().material = m_ButtonMaterials[0];
            }

            yield return 0;
        }

        // The release buys only if the button is pressed at that moment; the flag is cleared
        // either way.
        if(_Down)
        {
            trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, 0.144f);
            trans.GetComponent<MeshRenderer>().material = m_ButtonMaterials[0];
            trans.GetComponent<StoreButton>().PurchaseItem();
        }


        
        
        m_SimulatingClick = false;
    }
    public void CheckIfButtonsWork()
    {
        m_CurrentMoney.text = "£" + PlayerPrefs.GetInt("UserMoney", 0).ToString();
        for(int i = 0; i < m_StoreButtons.Length; i++)
        {
            if(m_StoreButtons[i].MaxReached())
            {
                // Maxed buttons get material 3 on layer 0, affordable ones get 0 on layer 8, and
                // the rest get 2 on layer 0. PurchaseItem calls this, so spending can disable
                // buttons that are no longer affordable.
                m_StoreButtons[i].GetComponent<MeshRenderer>().material = m_ButtonMaterials[3];
                m_StoreButtons[i].gameObject.layer = 0;
            }
            else if (m_StoreButtons[i].CanBuy())
            {
                m_StoreButtons[i].GetComponent<MeshRenderer>().material = m_ButtonMaterials[0];
                m_StoreButtons[i].gameObject.layer = 8;
            }
            else
            {
                m_StoreButtons[i].GetComponent<MeshRenderer>().material = m_ButtonMaterials[2];
                m_StoreButtons[i].gameObject.layer = 0;
            }
        }
    }

    public void HomeButton()
    {
        m_Anim.Play("StoreLeave");
        // GameManager is called at once while the leave animation plays. TurnOff deactivates the
        // store 0.4 s later, which also ends its coroutines.
        StartCoroutine(TurnOff());
        m_GM.OpenMenu();
    }

    IEnumerator TurnOff()
    {
        yield return new WaitForSeconds(0.4f);
        gameObject.SetActive(false);
    }

    public void PlayButton()
    {
        m_Anim.Play("StoreLeave");
        StartCoroutine(TurnOff());
        m_GM.StartGame();
    }
}
