/*
 * Runs the wave-against-city game loop. Start plays the menu music, builds the city chosen by the
 * saved "Cities" count and opens the menu. StartGame resets values from the store upgrades saved
 * in PlayerPrefs and runs StartGameReady. That coroutine flies the camera to the city and circles
 * it. Then, for each attempt, it runs a countdown and a timed charging window in which Space taps
 * fill the charge bar, and sends the wave to damage the city in proportion to the charge. At the
 * end it captures a screenshot for the newspaper and reports the result to LevelOverManager.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {

    // Cached references.
    public Transform m_Camera;
    public Transform m_CityTransform;
    public Transform m_Wave;
    public Animator m_WaveAnimator;
    public float m_RotationSpeed;
    public GameObject m_BigOcean;
    public GameObject m_SmallerOcean;
    public Slider m_WaveChargeBar;
    public Slider m_CityHealthBar;
    public Text m_CityHealthText;
    public Text m_TimerText;
    public Text m_GameText;
    public float m_DecrementSpeed;
    public float m_IncrementSpeed;
    public float m_MaxCityDamage;
    public int m_AttemptCount;
    public Text m_AttemptText;
    City m_CurrentCity;
    public Animator m_GPAnim;
    public GameObject m_GameplayCanvas;

    public GameObject m_Store;
    public GameObject m_StoreCanvas;

    //New beginning stuff
    public GameObject m_Menu;

    Vector3 m_CameraStartPos = new Vector3(517.67f, 45.474f, 187.78f);
    Vector3 m_CameraRotationStart = new Vector3(0, -51.99f, 0);
    Vector3 m_WaveStart = new Vector3(910, 25f, 163f);

    public LevelOverManager m_NewsPaper;
    public MeshRenderer m_NewsPicture;

    public Transform m_Terrain;
    public GameObject[] m_CityPrefabs;


    // Use this for initialization
    void Start () {

        MusicManager.Instance.PlayMusic (0);
        LoadUpCurrentCity ();
        OpenMenu();
    }

    public void LoadUpCurrentCity()
    {
        // Clears the previous city first, so calling this again replaces the city instead of
        // adding a second one.
        foreach (Transform child in m_Terrain)
        {
            GameObject.Destroy(child.gameObject);
        }


        int numberValue = PlayerPrefs.GetInt ("Cities", 0);
        // Caps the index at 4, so a saved count of 7 still uses prefab 4. m_CityPrefabs therefore
        // needs at least five entries once the count reaches 4.
        int useValue = numberValue < 5 ? numberValue : 4;
        var go = Instantiate (m_CityPrefabs [useValue], m_Terrain);
        m_CityTransform = go.transform;

        // Gives the instance the same local offset and rotation under the terrain that the prefab
        // has.
        m_CityTransform.localPosition = m_CityPrefabs [useValue].transform.localPosition;
        m_CityTransform.localEulerAngles = m_CityPrefabs [useValue].transform.localEulerAngles;
    }

    public void StartGame()
    {
        m_GameplayCanvas.SetActive (true);
        m_StoreCanvas.SetActive (false);

        if (m_CurrentCity != null) 
        {
            m_CurrentCity = null;
        }
        SetUpGameValues ();
        StartCoroutine (StartGameReady ());
    }

    public void OpenStore()
    {
        m_StoreCanvas.SetActive (true);
        m_Store.SetActive (true);
    }

    public void OpenMenu()
    {
        m_BigOcean.SetActive (true);
        m_SmallerOcean.SetActive (false);
        m_Menu.SetActive (true);
        // Each time the menu opens, it is initialised again.
        m_Menu.GetComponent<MainMenuManager> ().Init ();
        m_StoreCanvas.SetActive (false);
        // The camera Animator runs only while the menu is shown; StartGameReady turns it off so
        // that its animation does not compete with the scripted camera moves.
        m_Camera.GetComponent<Animator> ().enabled = true;
        m_GameplayCanvas.SetActive (false);
    }

    void SetUpGameValues()
    {
        // Set up the current city
        m_CurrentCity = new City(PlayerPrefs.GetInt ("Cities", 0));

        // Set up most recent on screen values
        m_GameplayCanvas.GetComponent<Animator>().enabled = true;
        m_CityHealthText.text = m_CurrentCity.GetHealth ().ToString("N0");

        // Set up values from store
        var attempt = 3 + PlayerPrefs.GetInt ("MoreTries", 0);
        // With no upgrades there are 3 attempts, 65 maximum damage and 0.02 charge per tap. For
        // example, MaxDamage level 2 gives 115 and MorePerClick level 4 gives 0.03.
        m_MaxCityDamage = 65 + 25 * (PlayerPrefs.GetInt ("MaxDamage", 0));
        m_IncrementSpeed = 0.02f + 0.0025f * PlayerPrefs.GetInt("MorePerClick", 0);

        m_AttemptCount = attempt;
        m_AttemptText.text = m_AttemptCount.ToString();
        // Set up GameValues;
        m_Wave.localPosition = m_WaveStart;

        // Set up up bottom wave height
        m_SmallerOcean.transform.localPosition = new Vector3(m_SmallerOcean.transform.localPosition.x, 25f, m_SmallerOcean.transform.localPosition.z);

        //Reset to full health
        m_CityHealthBar.value = 1f;
        m_TimerText.gameObject.SetActive (false);
        m_GameText.gameObject.SetActive (false);
    }

    /// <summary>
    /// Drains the health bar at 0.2 per second until it reaches the health ratio, which acts as a
    /// floor. The loop ends on the first frame that leaves the value unchanged, so going from 1.0
    /// to 0.6 takes about two seconds.
    /// </summary>
    IEnumerator UpdateHealthUI(City theCity)
    {
        m_CityHealthText.text = theCity.GetHealth ().ToString ("N0");
        // This start value differs from the bar's value, so the loop runs at least once.
        var previousValue = 9999.0f;
        while (m_CityHealthBar.value != previousValue) {
            previousValue = m_CityHealthBar.value;
            m_CityHealthBar.value = (m_CityHealthBar.value - 0.2f * Time.deltaTime) < theCity.GetHealth () / theCity.GetMaxHealth () ? theCity.GetHealth () / theCity.GetMaxHealth () : (m_CityHealthBar.value - 0.2f * Time.deltaTime);

            yield return 0;
            Debug.Log (m_CityHealthBar.value.ToString ());
            Debug.Log ("STILL RUNNING");
        }
    }

    IEnumerator StartGameReady()
    {
        m_Camera.GetComponent<Animator> ().enabled = false;
        float distanceTravelled = 0;
        MusicManager.Instance.PlayMusic(1);

        // Each frame the camera covers 20% per second of the remaining gap to a point 200 high
        // above the city, while it turns toward a spot 35 above the city.
        while (Vector3.Distance(m_CityTransform.position, m_Camera.transform.position) > 200) 
        {
            var higherLook = new Vector3 (m_CityTransform.position.x, m_CityTransform.position.y + 35, m_CityTransform.position.z);
            var lookAt = Quaternion.LookRotation(higherLook - m_Camera.transform.position);
            m_Camera.transform.rotation = Quaternion.Lerp(m_Camera.transform.rotation, lookAt, Time.deltaTime * 3);
            var toMoveTo = new Vector3 (m_CityTransform.position.x, 200, m_CityTransform.position.z);
            m_Camera.transform.position += (toMoveTo - m_Camera.transform.position) * Time.deltaTime * 0.2f;
            yield return 0;
        }

        m_BigOcean.SetActive (false);
        m_SmallerOcean.SetActive (true);
        m_CityHealthBar.value = 1;
        m_GPAnim.Play ("BringInHealthBar");

        // RotateAround takes degrees, so this counter stops the orbit after about 200 degrees.
        while (distanceTravelled < 200) 
        {
            m_Camera.RotateAround (m_CityTransform.position, Vector3.up, m_RotationSpeed * Time.deltaTime);
            distanceTravelled += Time.deltaTime * m_RotationSpeed;
            var higherLook = new Vector3 (m_CityTransform.position.x, m_CityTransform.position.y + 35, m_CityTransform.position.z);
            var lookAt = Quaternion.LookRotation(higherLook - m_Camera.transform.position);
            m_Camera.transform.rotation = Quaternion.Lerp(m_Camera.transform.rotation, lookAt, Time.deltaTime * 3);
            yield return 0;
        }
        m_GPAnim.Play ("BringInChargeBar");

        for (int attempt = 0; attempt < m_AttemptCount; attempt++)
        {
            m_TimerText.gameObject.SetActive (true);
            m_GameText.gameObject.SetActive (true);

            m_WaveChargeBar.value = 0;
            StopCoroutine(UpdateHealthUI(m_CurrentCity));
            float CountDown = 3;

            // The tick sound plays when the truncated countdown first reads 2, then 1, then 0,
            // which makes three ticks in all.
            int nextTick = 2;
            while (CountDown > 0) {
                if ((int)CountDown == nextTick) {
                    MusicManager.Instance.PlaySfx (3);
                    nextTick--;
                }
                var _newLook = new Vector3 (819.9f, 35.17f, 167.6f);
                var lookAt = Quaternion.LookRotation (_newLook - m_Camera.transform.position);
                m_Camera.transform.rotation = Quaternion.Lerp (m_Camera.transform.rotation, lookAt, Time.deltaTime * 10);
                var toMoveTo = new Vector3 (m_Wave.position.x, m_Wave.position.y + 60, m_Wave.position.z - 120);
                m_Camera.transform.position += (toMoveTo - m_Camera.transform.position) * Time.deltaTime * 2;
                // The countdown is clamped at 0, so the timer never shows a negative value.
                CountDown = CountDown - Time.deltaTime > 0 ? CountDown - Time.deltaTime : 0;
                m_TimerText.text = CountDown.ToString ("N1");
                m_GameText.text = "Get ready...";
                yield return 0;
            }


            // The charging window lasts 5 seconds plus 0.5 seconds per MoreTime level; level 2
            // gives 6 seconds.
            CountDown = 5 + 0.5f * PlayerPrefs.GetInt ("MoreTime", 0);
            while (CountDown > 0)
            {
                CountDown = CountDown - Time.deltaTime > 0 ? CountDown - Time.deltaTime : 0;
                m_TimerText.text = CountDown.ToString ("N1");
                m_GameText.text = "Tap Space!";
                // The wave's height and depth grow with the charge. A charge of 0.5 gives a scale
                // of 25 × 5.1 × 5.1.
                m_Wave.localScale = new Vector3 (25, .1f + 10 * m_WaveChargeBar.value, .1f + 10 * m_WaveChargeBar.value);

                HandlePlayerInput ();
                yield return 0;
            }

            m_TimerText.gameObject.SetActive (false);
            m_GameText.gameObject.SetActive (false);

            // Damage is the maximum damage times the charge, so 65 × 0.5 = 32.5.
            m_CurrentCity.DamageHealth (m_MaxCityDamage * m_WaveChargeBar.value);


            // This is the fraction of health lost. The lower ocean rises from 25 up to 33, so a
            // city at half health gives a height of 29.
            var extra = 1f - m_CurrentCity.GetHealth () / m_CurrentCity.GetMaxHealth ();
            var _SmallOceanHeight = 25f + 8f * extra;

            var _NewHeight = new Vector3 (m_SmallerOcean.transform.localPosition.x, _SmallOceanHeight, m_SmallerOcean.transform.localPosition.z);
            var _ToTravelFrom = m_Wave.transform.position;
            var _ToTravelTo = new Vector3 (m_CityTransform.position.x, m_Wave.transform.position.y, m_CityTransform.position.z);

            var playOnce = true;
            // Each frame the wave moves by half of the fixed start-to-city vector per second, so
            // it reaches the city in about two seconds whatever the frame rate. It stops within 75
            // units. Inside 150 units it plays the crash sound once and starts to shrink.
            while (Vector3.Distance (m_Wave.position, m_CityTransform.position) > 75) {
                if (Vector3.Distance (m_Wave.position, m_CityTransform.position) < 150) {
                    if (playOnce) {
                        MusicManager.Instance.PlaySfx (1);
                        playOnce = false;
                    }
                    // The wave shrinks by 5 per second. The clamp sets exactly 0.1, and the exact
                    // comparison in the later shrink loop needs that value to exit.
                    m_Wave.localScale = ((m_Wave.localScale.y - Time.deltaTime * 5) < .1) ? new Vector3 (25, .1f, .1f) : new Vector3 (25, m_Wave.localScale.y - Time.deltaTime * 5, m_Wave.localScale.z - Time.deltaTime * 5);

                }
                m_Wave.position += (_ToTravelTo - _ToTravelFrom) * Time.deltaTime * .5f;
                // The camera follows the wave horizontally at its current height, but only while
                // it is more than 175 units away.
                if (Vector3.Distance (m_Camera.transform.position, m_Wave.transform.position) > 175) {
                    var toMoveCameraTo = new Vector3 (m_Wave.transform.position.x, m_Camera.position.y, m_Wave.transform.position.z);
                    m_Camera.position += (toMoveCameraTo - m_Camera.position) * Time.deltaTime / 2f;
                    var lookAt = Quaternion.LookRotation (m_CityTransform.position - m_Camera.transform.position);
                    m_Camera.transform.rotation = Quaternion.Lerp (m_Camera.transform.rotation, lookAt, Time.deltaTime / 2f);
                }
                yield return 0;
            }

            // The ocean rises only after the wave has reached the city.
            m_SmallerOcean.transform.localPosition = _NewHeight;

            // The health bar drains while the wave keeps shrinking.
            StartCoroutine (UpdateHealthUI (m_CurrentCity));

            while (m_Wave.localScale.y != .1f) {
                m_Wave.localScale = ((m_Wave.localScale.y - Time.deltaTime * 5) < .1) ? new Vector3 (25, .1f, .1f) : new Vector3(25, m_Wave.localScale.y - Time.deltaTime * 5, m_Wave.localScale.z - Time.deltaTime * 5);
                yield return 0;
            }

            // Puts the wave back at its start x and z, resting on the new water level.
            m_Wave.localPosition = new Vector3 (m_WaveStart.x, m_SmallerOcean.transform.localPosition.y, m_WaveStart.z);
            // Shows the attempts left; with 3 attempts, after the first one this shows 2.
            m_AttemptText.text = (m_AttemptCount - attempt - 1).ToString ();

            yield return 0;
            yield return new WaitForSeconds (1f);

            // A destroyed city ends the attempts early.
            if (m_CurrentCity.isDead ())
            {
                break;
            }
        }

        m_GameplayCanvas.SetActive (false);

        // Pulls the camera back until it is within 250 units of the city before the screenshot.
        while (Vector3.Distance(m_CityTransform.position, m_Camera.transform.position) > 250) 
        {
            var lookAt = Quaternion.LookRotation(m_CityTransform.position - m_Camera.transform.position);
            m_Camera.transform.rotation = Quaternion.Lerp(m_Camera.transform.rotation, lookAt, Time.deltaTime * 3);
            var toMoveTo = new Vector3 (m_CityTransform.position.x, 200, m_CityTransform.position.z);
            m_Camera.transform.position += (toMoveTo - m_Camera.transform.position) * Time.deltaTime * 0.2f;
            yield return 0;
        }

        //Get screenshot for newspaper

        string newPath = Application.dataPath + "/NewspaperTexture";

        // The screenshot is stored under the data folder and read back as the newspaper picture.
        // Where that folder can't be written, the newspaper shows without it.
        string path = System.IO.Path.Combine (Application.dataPath, @"NewspaperTexture/Newspaper.png");
        try {
            if (!System.IO.Directory.Exists (newPath)) {
                System.IO.Directory.CreateDirectory (newPath);
            }
            Application.CaptureScreenshot(path);
        } catch (System.IO.IOException) {
        } catch (System.UnauthorizedAccessException) {
        }

        // This pause gives the capture time to be written before it is read back.
        yield return new WaitForSeconds (.1f);
        Debug.Log (System.IO.File.Exists (path));

        string path2 = System.IO.Path.Combine ("file:///" + Application.dataPath, @"NewspaperTexture/Newspaper.png");
        WWW theTexture = new WWW (path2);
        yield return theTexture;
        m_NewsPicture.material.mainTexture = theTexture.texture;


        //Show end of level newspaper
        m_NewsPaper.ShowLevelOver (m_CurrentCity.isDead (), (int)(m_CurrentCity.GetMaxHealth () - m_CurrentCity.GetHealth ()));
    }

    void MovePlayerCharge(bool inputHandled)
    {
        if (inputHandled) {
            // Each tap adds a fixed amount that does not depend on the frame time. Without a tap
            // the charge drains m_DecrementSpeed per second.
            m_WaveChargeBar.value += m_IncrementSpeed;
            MusicManager.Instance.PlaySfx(0);
        } else {
            m_WaveChargeBar.value -= m_DecrementSpeed * Time.deltaTime;
        }
    }

    void HandlePlayerInput()
    {
        // GetKeyDown is true only in the frame the key goes down, so holding Space adds one tap,
        // not one per frame.
        var inputHandled = Input.GetKeyDown (KeyCode.Space);
        MovePlayerCharge (inputHandled);

    }


    public void ResetCamera()
    {
        // Puts the camera back at its stored start pose and shows the large ocean again.
        m_Camera.localPosition = m_CameraStartPos;
        m_Camera.localEulerAngles = m_CameraRotationStart;
        m_SmallerOcean.SetActive (false);
        m_BigOcean.SetActive (true);
    }

    /// <summary>
    /// Holds one city's health. Damage never takes it below 0.
    /// </summary>
    public class City{

        float m_Health;
        float m_MaxHealth;

        public City(int value)
        {
            var FinalValue = (value < 5) ? value : 4;
            // Tier 0 has 100 health, and each later tier adds 12·3^tier: tier 1 has 136, tier 2
            // has 208, tier 3 has 424 and tier 4 has 1072.
            var extra = FinalValue == 0 ? 0 : 12 * Mathf.Pow (3.0f, FinalValue);
            SetMaxHealth (100 + extra);
        }

        public void SetMaxHealth(float health)
        {
            // Setting the maximum also restores full health.
            m_MaxHealth = m_Health = health;
        }

        public void DamageHealth(float WaveDamage)
        {
            m_Health = Mathf.Max(0, m_Health - WaveDamage);
        }

        public float GetHealth()
        {
            return m_Health;
        }

        public float GetMaxHealth()
        {
            return m_MaxHealth;
        }

        public bool isDead()
        {
            // The exact comparison works because DamageHealth clamps health to exactly 0.
            return m_Health == 0;
        }
    }

}
