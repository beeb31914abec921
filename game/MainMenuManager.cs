/*
 * Runs the main menu: a logo and two groups of TextMesh items that fade in and out, with hover
 * highlighting and clicks on layer-8 colliders. Init hides everything, activates the first group
 * and fades it in. Update highlights the hovered item and starts SimulateClick on a press, which
 * on release passes the item's name to RunClickMenuOptions. Each fade coroutine sets
 * m_SimulatingClick to block Update while it runs, but only the fade-in ones clear it again.
 */
using UnityEngine;
using System.Collections;

public class MainMenuManager : MonoBehaviour
{
    public GameManager m_GM;

	/// <summary>
	/// Item highlighted by hover; null when none is.
	/// </summary>
	Transform m_TempButtonSelected;

    /// <summary>
    /// Blocks Update's hover and click handling. SimulateClick and every fade set it; FadeInText,
    /// FadeInTextSecond or a press released off its item clears it.
    /// </summary>
    bool m_SimulatingClick;

    public SpriteRenderer m_Logo;

    /// <summary>
    /// Every entry in m_FirstMenuItems and m_SecondMenuItems needs a TextMesh, whose alpha the fade
    /// loops read and change.
    /// </summary>
    public Transform[] m_FirstMenuItems;

    public Transform[] m_SecondMenuItems;

    // Use this for initialization
    public void Init()
    {
        m_Logo.color = new Color(m_Logo.color.r, m_Logo.color.g, m_Logo.color.b, 0.0f);
        for(int i = 0; i < m_FirstMenuItems.Length; i++)
        {
            Color _temp = m_FirstMenuItems[i].GetComponent<TextMesh>().color;
            m_FirstMenuItems[i].GetComponent<TextMesh>().color = new Color(_temp.r, _temp.g, _temp.b, 0.0f);
            m_FirstMenuItems[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < m_SecondMenuItems.Length; i++)
        {
            Color _temp = m_SecondMenuItems[i].GetComponent<TextMesh>().color;
            m_SecondMenuItems[i].GetComponent<TextMesh>().color = new Color(_temp.r, _temp.g, _temp.b, 0.0f);
            m_SecondMenuItems[i].gameObject.SetActive(false);
        }

        Debug.Log("Called");
        StartCoroutine(InitialiseMenu());
	}


    public IEnumerator InitialiseMenu()
    {
        
        yield return StartCoroutine(FadeInText());
    }

	// Update is called once per frame
	void Update () {
        // Selection changes only when the hovered item differs, so SelectButton's sound plays once
        // per new hover; leaving every item deselects.
        if (!m_SimulatingClick)
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, 1 << 8))
            {
                if (m_TempButtonSelected)
                {
                    if (m_TempButtonSelected != hit.transform)
                    {
                        DeselectButton(m_TempButtonSelected);
                        SelectButton(hit.transform);
                    }
                }
                else
                {
                    SelectButton(hit.transform);
                }

                if (Input.GetMouseButtonDown(0))
                {
                    StartCoroutine(SimulateClick(hit.transform));
                }
            }
            else if (m_TempButtonSelected)
            {
                DeselectButton(m_TempButtonSelected);
            }
        }
	}

    /// <summary>
    /// Holding over the item shows magenta, and moving off shows black, both at full alpha. A
    /// release over the same item runs its action and leaves m_SimulatingClick set, so the fade
    /// that follows decides when input returns. A release elsewhere clears the flag.
    /// </summary>
    IEnumerator SimulateClick(Transform trans)
    {
        m_SimulatingClick = true;
        bool shouldClick = true;
        while(Input.GetMouseButton(0))
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, 1 << 8))
            {
                if (hit.transform == trans)
                {
                    trans.GetComponent<TextMesh>().color = Color.magenta;
                    shouldClick = true;
                }
                else
                {
                    trans.GetComponent<TextMesh>().color = new Color(0, 0, 0);
                    shouldClick = false;
                }
            }
            else 
            {
                trans.GetComponent<TextMesh>().color = new Color(0, 0, 0);
                shouldClick = false;
            }

            yield return 0;
        }

        if(shouldClick)
        {
            StartCoroutine(RunClickMenuOptions(trans.name));
            trans.GetComponent<TextMesh>().color = new Color(0, 0, 0);
            
        }
        else
        {
            m_SimulatingClick = false;
        }
    }

    IEnumerator RunClickMenuOptions(string name)
    {
        MusicManager.Instance.PlaySfx(2);
        switch (name)
        {
            case "PlayButton":
                {
                    // With start 0, FadeOutText also fades the logo and deactivates every
                    // first-group item. It doesn't clear m_SimulatingClick, and this object is
                    // deactivated right after.
                    yield return StartCoroutine(FadeOutText());
                    m_GM.StartGame();
                    gameObject.SetActive(false);
                    break;
                }
            case "StoreButton":
                {
                    yield return StartCoroutine(FadeOutText());
                    m_GM.OpenStore();
                    gameObject.SetActive(false);
                    break;
                }

            case "OptionButton":
                {
                    // Start 1 leaves the logo visible and keeps the item at index 0 active, though
                    // fully transparent.
                    yield return StartCoroutine(FadeOutText(1));
                    yield return StartCoroutine(FadeInTextSecond());
                    break;
                }

            case "ResetButton":
                {
                    yield return StartCoroutine(FadeOutTextSecond());
                    // Removes every PlayerPrefs key, including UserMoney, the upgrade levels and
                    // Cities.
                    PlayerPrefs.DeleteAll();
                    // Start 1 raises the first group's alpha without touching the logo, which
                    // stayed visible through FadeOutTextSecond.
                    yield return StartCoroutine(FadeInText(1));
                    break;
                }
            case "BackButton":
                {
                    yield return StartCoroutine(FadeOutTextSecond());
                    yield return StartCoroutine(FadeInText(1));
                    break;
                }




        }
    }

    /// <summary>
    /// Each frame lowers every item's alpha by Time.deltaTime, so a fade from 1 takes about one
    /// second. The loop stops when the last item in the array reaches 0 or below. With an empty
    /// array, _lastAlpha stays 0 and the loop ends after one frame. Afterwards the items from index
    /// start onward are deactivated.
    /// </summary>
    IEnumerator FadeOutText(int start = 0)
    {
        m_SimulatingClick = true;
        float alpha = 1.0f;

        while(alpha > 0)
        {
            float _lastAlpha = 0;
            if(start == 0)
            {
                Color _temp0 = m_Logo.color;
                m_Logo.color = new Color(_temp0.r, _temp0.g, _temp0.b, _temp0.a - Time.deltaTime);
            }

            for (int i = 0; i < m_FirstMenuItems.Length; i++)
            {
                TextMesh _temp = m_FirstMenuItems[i].GetComponent<TextMesh>();
                Color _temp2 = _temp.color;
                _temp.color = new Color(_temp2.r, _temp2.g, _temp2.b, _temp2.a - Time.deltaTime);
                _lastAlpha = _temp.color.a;
                
                
            }

            
            alpha = _lastAlpha;
            

            yield return 0;
        }

        for (int i = start; i < m_FirstMenuItems.Length; i++)
        {
            m_FirstMenuItems[i].gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// Activates the whole first group, then raises each alpha by Time.deltaTime per frame until
    /// the last item reaches 1. On an empty array, _lastAlpha stays 1 and the loop ends after one
    /// frame. Clearing m_SimulatingClick at the end lets Update handle input again.
    /// </summary>
    IEnumerator FadeInText(int start = 0)
    {

        m_SimulatingClick = true;
        float alpha = 0.0f;

        for (int i = 0; i < m_FirstMenuItems.Length; i++)
        {
            m_FirstMenuItems[i].gameObject.SetActive(true);

        }
        while (alpha < 1.0f)
        {
            float _lastAlpha = 1;
            if (start == 0)
            {
                Color _temp0 = m_Logo.color;
                m_Logo.color = new Color(_temp0.r, _temp0.g, _temp0.b, _temp0.a + Time.deltaTime);
            }

            for (int i = 0; i < m_FirstMenuItems.Length; i++)
            {
                TextMesh _temp = m_FirstMenuItems[i].GetComponent<TextMesh>();
                Color _temp2 = _temp.color;
                _temp.color = new Color(_temp2.r, _temp2.g, _temp2.b, _temp2.a + Time.deltaTime);
                _lastAlpha = _temp.color.a;


            }


            alpha = _lastAlpha;


            yield return 0;
        }
        m_SimulatingClick = false;
    }

    /// <summary>
    /// Fades the second group in the same way as FadeInText, with no logo, and clears
    /// m_SimulatingClick when done.
    /// </summary>
    IEnumerator FadeInTextSecond()
    {
        m_SimulatingClick = true;
        float alpha = 0.0f;

        for (int i = 0; i < m_SecondMenuItems.Length; i++)
        {




            m_SecondMenuItems[i].gameObject.SetActive(true);

        }
        while (alpha < 1.0f)
        {
            float _lastAlpha = 1;

            for (int i = 0; i < m_SecondMenuItems.Length; i++)
            {
                TextMesh _temp = m_SecondMenuItems[i].GetComponent<TextMesh>();
                Color _temp2 = _temp.color;
                _temp.color = new Color(_temp2.r, _temp2.g, _temp2.b, _temp2.a + Time.deltaTime);
                _lastAlpha = _temp.color.a;


            }


            alpha = _lastAlpha;


            yield return 0;
        }
        m_SimulatingClick = false;
    }

    /// <summary>
    /// Fades the second group out like FadeOutText, then deactivates all of its items.
    /// m_SimulatingClick stays set for the fade-in that follows.
    /// </summary>
    IEnumerator FadeOutTextSecond()
    {
        m_SimulatingClick = true;
        float alpha = 1.0f;

        while (alpha > 0)
        {
            float _lastAlpha = 0;
            

            for (int i = 0; i < m_SecondMenuItems.Length; i++)
            {
                TextMesh _temp = m_SecondMenuItems[i].GetComponent<TextMesh>();
                Color _temp2 = _temp.color;
                _temp.color = new Color(_temp2.r, _temp2.g, _temp2.b, _temp2.a - Time.deltaTime);
                _lastAlpha = _temp.color.a;


            }


            alpha = _lastAlpha;


            yield return 0;
        }

        for (int i = 0; i < m_SecondMenuItems.Length; i++)
        {
            m_SecondMenuItems[i].gameObject.SetActive(false);

        }
    }

	void DeselectButton(Transform trans)
	{
		m_TempButtonSelected = null;
		Color _temp = trans.GetComponent<TextMesh>().color;
		// Only the colour channels change; the current alpha is kept.
		trans.GetComponent<TextMesh>().color = new Color(0, 0, 0, _temp.a);
	}

	void SelectButton(Transform trans)
	{
		MusicManager.Instance.PlaySfx(4);
		m_TempButtonSelected = trans;
		Color _temp = trans.GetComponent<TextMesh>().color;
		// The highlight colour also keeps the item's current alpha.
		trans.GetComponent<TextMesh>().color = new Color(1.0f, 0, 0.2f, _temp.a);
	}
}
