/*
 * Drives one level's UI flow and scene changes: on start it shows a loading panel for five
 * seconds, then an instruction panel that Play steps through before revealing the player HUD. Most
 * panel swaps run as coroutines that start a fade on the Fading component, wait the time it
 * returns, toggle panels, then fade back with the opposite direction. Pause, resume, win and loss
 * share Time.timeScale, which is set to zero only after the fade waits finish, because
 * WaitForSeconds counts scaled time. Other scripts call the public methods for temple teleports,
 * subtitle mode and level changes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ConsoliDLL;

public class ManageScene : MonoBehaviour
{
    public GameObject Loading;
    public GameObject Instruction;
    public GameObject PlayerScreen;
    public GameObject PauseScreen;
    public GameObject GameWin;
    public GameObject GameOver;
    public GameObject Fading;
    public GameObject SubtitleScreen;

    /// <summary>
    /// Becomes true only once the pause fade has finished; Resume ignores calls while it is false.
    /// </summary>
    public bool pauseBool = false;
    private GameObject Player;
    private GameObject MainCamera;
    private GameObject TempleInside_Front;
    private GameObject TempleOutside_Front;

    /// <summary>
    /// currentInstruction counts Play presses on the instruction panel; totalInstruction is read
    /// once from InstructionText in Start.
    /// </summary>
    private int currentInstruction, totalInstruction;

    public GameObject MobileControl;
    public GameObject Minimap;
    /// <summary>
    /// Set by the first of gameWin or gameOver so only one end screen runs; nothing here clears it,
    /// only a scene reload does.
    /// </summary>
    bool GameStatus = false;

    void Awake()
    {
        // Reset here because pause and end screens leave timeScale at zero, and Restart reloads
        // the scene without restoring it.
        Time.timeScale = 1;
        ConsoliAds.Instance.LogScreen(Application.loadedLevelName);
    }

    void Start()
    {
        // These lookups by name replace whatever the inspector assigned to SubtitleScreen and
        // Fading.
        SubtitleScreen = GameObject.Find("Subtitle");
        currentInstruction = 0;
        Fading = GameObject.Find("Fade");

        PlayerScreen.SetActive(false);
        Loading.SetActive(true);        
        totalInstruction = Instruction.transform.FindChild("Text").GetComponent<InstructionText>().currentLevelTotalInstruction();
        Instruction.SetActive(false);        
        PauseScreen.SetActive(false);

        StartCoroutine(WaitForLoading());
    }

    //handle player movements when enters / quits the temple
    public void EnterInTemple()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        TempleInside_Front = GameObject.Find("Temple_Front");
        MainCamera = GameObject.FindGameObjectWithTag("MainCamera");

        StartCoroutine(FadeForTempleIn());
    }

    IEnumerator FadeForTempleIn()
    {
        float fadeTime = Fading.GetComponent<Fading>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime + 0.5f);

        // Player and camera are moved to the same fixed point, then the player turns toward
        // Temple_Front; if no object has that name, Find returns null and this line throws.
        Player.transform.position = new Vector3(981.5f, 1000f, 969.5f);
        MainCamera.transform.position = new Vector3(981.5f, 1000f, 969.5f);
        Player.transform.LookAt(TempleInside_Front.transform.position);        

        yield return new WaitForSeconds(1.5f);
        fadeTime = Fading.GetComponent<Fading>().BeginFade(-1);
    }

    public void GetOffTemple()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        TempleOutside_Front = GameObject.Find("TempleOutside_Front");
        MainCamera = GameObject.FindGameObjectWithTag("MainCamera");

        StartCoroutine(FadeForTempleOut());
    }

    IEnumerator FadeForTempleOut()
    {
        float fadeTime = Fading.GetComponent<Fading>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime + 0.5f);

        // Same teleport as FadeForTempleIn, but to the fixed outside point, facing
        // TempleOutside_Front.
        Player.transform.position = new Vector3(-121.47f, -0.36f, 50.42f);
        MainCamera.transform.position = new Vector3(-121.47f, -0.36f, 50.42f);
        Player.transform.LookAt(TempleOutside_Front.transform.position);

        yield return new WaitForSeconds(1.5f);
        fadeTime = Fading.GetComponent<Fading>().BeginFade(-1);
    }

    IEnumerator WaitForLoading()
    {
        // The loading panel stays up for five seconds of scaled time before the fade starts.
        yield return new WaitForSeconds(5f);

        float fadeTime = Fading.GetComponent<Fading>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);
        Loading.SetActive(false);
        Instruction.SetActive(true);
        fadeTime = Fading.GetComponent<Fading>().BeginFade(-1);

		SubtitleScreen.SetActive(false);
    }

    public void Play()
    {
        pauseBool = false;
        Time.timeScale = 1;

        // With totalInstruction 3, presses at currentInstruction 0 and 1 advance it to 1 and 2; at
        // 2, 3 < 3 fails and the panel closes into the HUD.
        if (currentInstruction + 1 < totalInstruction)
        {
            StartCoroutine(nextInstruction());
        }
        else
        {
            StartCoroutine(instructionPlay());
        }
    }

    IEnumerator nextInstruction()
    {
        currentInstruction++;
        // Disabled, then re-enabled half a second later, so Unity runs the component's disable and
        // enable callbacks again.
        Instruction.transform.FindChild("Text").GetComponent<InstructionText>().enabled = false;
        yield return new WaitForSeconds(0.5f);
        Instruction.transform.FindChild("Text").GetComponent<InstructionText>().enabled = true;
    }

    IEnumerator instructionPlay()
    {
        float fadeTime = Fading.GetComponent<Fading>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);
        Instruction.SetActive(false);
        PlayerScreen.SetActive(true);
        fadeTime = Fading.GetComponent<Fading>().BeginFade(-1);
        yield return new WaitForSeconds(fadeTime);
    }

    public void pause()
    {
        StartCoroutine(pauseScreen());
    }

    IEnumerator pauseScreen()
    {
        float fadeTime = Fading.GetComponent<Fading>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);
        PlayerScreen.SetActive(false);
        PauseScreen.SetActive(true);
        fadeTime = Fading.GetComponent<Fading>().BeginFade(-1);
        yield return new WaitForSeconds(fadeTime);

        // Time is frozen only now; freezing before the waits above would stop WaitForSeconds from
        // ever completing.
        pauseBool = true;
        Time.timeScale = 0f;
        ConsoliAds.Instance.ShowInterstitial(3);
    }

    public void MainMenu()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("Menu");
    }
    public void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Resume()
    {
        if (pauseBool)
        {
            // Time is unfrozen first for the same reason: resumeGame's waits need a running clock.
            Time.timeScale = 1f;
            StartCoroutine(resumeGame());
        }
    }

    IEnumerator resumeGame()
    {
        float fadeTime = Fading.GetComponent<Fading>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);
        PlayerScreen.SetActive(true);
        PauseScreen.SetActive(false);
        fadeTime = Fading.GetComponent<Fading>().BeginFade(-1);
        yield return new WaitForSeconds(fadeTime);

        pauseBool = false;
    }

    public void SubtitleOn()
    {
        SubtitleScreen.SetActive(true);
        // Hides the Image on each direct child of MobileControl instead of deactivating the
        // children; LeftAnalog alone is deactivated outright.
        for (int i = 0; i < MobileControl.transform.childCount; i++)
        {
            if (MobileControl.transform.GetChild(i) && MobileControl.transform.GetChild(i).GetComponent<Image>())
            {
                MobileControl.transform.GetChild(i).GetComponent<Image>().enabled = false;
            }
        }
        MobileControl.transform.FindChild("LeftAnalog").GetComponent<InvectorJoystick>().gameObject.SetActive(false);
        Minimap.SetActive(false);
    }

    public void SubtitleOff()
    {
        SubtitleScreen.SetActive(false);
        // Mirrors SubtitleOn, re-enabling each child Image, the LeftAnalog object and the minimap.
        for (int i = 0; i < MobileControl.transform.childCount; i++)
        {
            if (MobileControl.transform.GetChild(i) && MobileControl.transform.GetChild(i).GetComponent<Image>())
            {
                MobileControl.transform.GetChild(i).GetComponent<Image>().enabled = true;
            }
            MobileControl.transform.FindChild("LeftAnalog").GetComponent<InvectorJoystick>().gameObject.SetActive(true);
        }
        MobileControl.transform.FindChild("LeftAnalog").GetComponent<InvectorJoystick>().gameObject.SetActive(true);
        Minimap.SetActive(true);
    }

    public void NextLevel()
    {
        Time.timeScale = 1f;               
        // Expects scene names of the form level plus a number: from level3, Substring(5) gives 3
        // and this loads level4; int.Parse throws if the rest is not an integer.
        SceneManager.LoadScene("level" + (int.Parse(SceneManager.GetActiveScene().name.Substring(5)) + 1));
    }
    public void gameWin()
    {
        if (!GameStatus)
        {
            StartCoroutine(GameWinOrFail(true));
            // The interstitial is requested at once, while the end screen is still two seconds
            // away.
            ConsoliAds.Instance.ShowInterstitial(4);
            GameStatus = true;
        }
    }
    public void gameOver()
    {
        if (!GameStatus)
        {
            StartCoroutine(GameWinOrFail(false));
            ConsoliAds.Instance.ShowInterstitial(5);
            GameStatus = true;
        }
    }

    IEnumerator GameWinOrFail(bool win)
    {
        // The end panel is switched on while the screen is faded, and time freezes only after the
        // final fade wait.
        yield return new WaitForSeconds(2f);
        float fadeTime = Fading.GetComponent<Fading>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);
        if (win)
        {
            GameWin.SetActive(true);
        }
        else
        {
            GameOver.SetActive(true);
        }
        fadeTime = Fading.GetComponent<Fading>().BeginFade(-1);
        yield return new WaitForSeconds(fadeTime);
        Time.timeScale = 0f;
    }
}
