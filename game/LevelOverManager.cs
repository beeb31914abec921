/*
 * Shows the end-of-round panel, pays out the round's earnings and lets the player pick what to do
 * next. ShowLevelOver writes the title and the amount, adds the amount to the saved money,
 * activates the panel and starts WaitForAnimation. WaitForAnimation moves the buttons onto layer 8
 * and reloads the city. Update then highlights the hovered button by raycasting against layer 8
 * only, and a press starts SimulateClick, which decides on release whether RunClickMenuOptions
 * runs. m_SimulatingClick is the shared flag that stops Update while the panel is opening or a
 * press is being tracked.
 */
using UnityEngine;
using System.Collections;

public class LevelOverManager : MonoBehaviour
{
	public GameManager m_GM;
	public TextMesh m_TitleText;

	public TextMesh m_DamageText;

	/// <summary>
	/// Button currently highlighted by hover; null when none is.
	/// </summary>
	Transform m_TempButtonSelected;

	/// <summary>
	/// While true, Update does no hover or click handling; ShowLevelOver and SimulateClick set it,
	/// and it is cleared at the end of WaitForAnimation or when a press is released away from its
	/// button.
	/// </summary>
	bool m_SimulatingClick;

	Animator m_Anim;

	public GameObject[] m_Buttons;

    // Use this for initialization
    void OnEnable()
    {
        if (m_Anim == null)
        {
            m_Anim = GetComponent<Animator>();
        }

        // Layer 0 is outside the 1 << 8 raycast mask, so the buttons can't be hovered or clicked
        // until WaitForAnimation moves them back to layer 8.
        for(int i = 0; i < m_Buttons.Length; i++)
        {
            m_Buttons[i].layer = 0;
        }
    }


    public void ShowLevelOver(bool cityDead, int totalDamageDealt)
    {
        if (m_Anim == null)
        {
            m_Anim = GetComponent<Animator>();
        }
        MusicManager.Instance.PlayMusic(0);
        m_TitleText.text = cityDead ? "City Destroyed!" : "City Survives!";
        m_DamageText.text = "Damage:\n£" + ((int)((1.5f * totalDamageDealt) + (3 * totalDamageDealt * (0.3f * PlayerPrefs.GetInt("EarnMore", 0))))).ToString();
        if(cityDead)
        {
            int _Cities = PlayerPrefs.GetInt("Cities", 0);
            PlayerPrefs.SetInt("Cities", _Cities + 1);
        }
        int _Money = PlayerPrefs.GetInt("UserMoney", 0);
        PlayerPrefs.SetInt("UserMoney", (int)(_Money + (1.5f * totalDamageDealt) + (3 * totalDamageDealt * (0.3f * PlayerPrefs.GetInt("EarnMore", 0)))));
        // The object has to be active before StartCoroutine, because Unity won't start a coroutine
        // on an inactive GameObject.
        gameObject.SetActive(true);
        m_SimulatingClick = true;
        StartCoroutine(WaitForAnimation());
    }

    IEnumerator WaitForAnimation()
    {
        // One frame passes before the animator's clip info is read.
        yield return 0;

        yield return new WaitForSeconds(m_Anim.GetCurrentAnimatorClipInfo(0).Length);
        for(int i = 0; i < m_Buttons.Length; i++)
        {
            m_Buttons[i].layer = 8;
        }
        m_GM.ResetCamera();
        m_GM.m_Camera.GetComponent<Animator>().enabled = true;
        m_GM.LoadUpCurrentCity();
        m_SimulatingClick = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(!m_SimulatingClick)
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, 1 << 8))
            {
                if(m_TempButtonSelected)
                {
                    if(m_TempButtonSelected != hit.transform)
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
            else if(m_TempButtonSelected)
            {
                DeselectButton(m_TempButtonSelected);
            }
        }
    }

    /// <summary>
    /// Tracks a press until the mouse is released, showing the button grey while the cursor stays
    /// on it and white when it leaves. A release over it runs the action and leaves
    /// m_SimulatingClick set, so input stays blocked while the panel slides away. A release
    /// elsewhere clears the flag so hovering resumes.
    /// </summary>
    IEnumerator SimulateClick(Transform trans)
    {
        m_SimulatingClick = true;
        bool shouldClick = true;
        while (Input.GetMouseButton(0))
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, 1 << 8))
            {
                if (hit.transform == trans)
                {
                    trans.GetComponent<SpriteRenderer>().color = Color.grey;
                    shouldClick = true;
                }
                else
                {
                    trans.GetComponent<SpriteRenderer>().color = Color.white;
                    shouldClick = false;
                }
            }
            else 
            {
                trans.GetComponent<SpriteRenderer>().color = Color.white;
                shouldClick = false;
            }

            yield return 0;
        }

        if (shouldClick)
        {
            Debug.Log("Called");
            StartCoroutine(RunClickMenuOptions(trans.name));
            trans.GetComponent<SpriteRenderer>().color = Color.white;

        }
        else
        {
            m_SimulatingClick = false;
        }
    }

    IEnumerator RunClickMenuOptions(string name)
    {
        MusicManager.Instance.PlaySfx(2);
        // SlideAwayPaper and the GameManager call both start in this same frame, and the panel
        // deactivates itself 0.45 s later.
        StartCoroutine(SlideAwayPaper());
        switch (name)
        {
            case "HomeButton":
                {
                    m_GM.OpenMenu();
                    break;
                }
            case "StoreButton":
                {
                    m_GM.OpenStore();
                    break;
                }

            case "PlayAgainButton":
                {
                    m_GM.StartGame();
                    break;
                }

        }

        yield return 0;
    }

    IEnumerator SlideAwayPaper()
    {
        m_Anim.Play("SlideAwayPaper");
        yield return new WaitForSeconds(0.45f);
        // Deactivating also stops this object's coroutines; m_SimulatingClick stays true until the
        // next ShowLevelOver runs WaitForAnimation.
        gameObject.SetActive(false);
    }

    void DeselectButton(Transform trans)
    {
        m_TempButtonSelected = null;
        trans.GetComponent<SpriteRenderer>().color = Color.white;
    }

    void SelectButton(Transform trans)
    {
        // Update calls this only when the hovered button changes, so the sound plays once per new
        // hover.
        MusicManager.Instance.PlaySfx(4);
        m_TempButtonSelected = trans;
        trans.GetComponent<SpriteRenderer>().color = new Color(0.75f, 0.75f, 0.75f, 1.0f);
    }
}
