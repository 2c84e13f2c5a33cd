/*
 * Runs the login screen and keeps the chosen player name in PlayerPrefs. Awake keeps the object
 * alive across scene loads and starts Facebook SDK initialisation. Start resets the stored name
 * and ID and localises the loading texts. A Facebook session, found either at init (SetInit) or
 * after FBlogin's permission request (AuthCallBack), triggers an asynchronous first_name query and
 * an immediate load of the "index" scene. DisplayUsername later writes the cleaned name and ID.
 * btnLogin is the nickname path, which stores only the name. PlayerName and the PlayerPrefs keys
 * playerName, _playerName and playerID are the shared state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net;
using UnityEngine;
using Facebook.Unity;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FBscript : Photon.MonoBehaviour
{

    public GameObject inptNickName, DialogProfilePic, btnFaceLogin, animLoading;
    public string PlayerName;
    public string PlayerID;
    public GameObject bgLoading, bgLoadingText1, bgLoadingText2;

    public Dictionary<string, string> FacebookFriendList = new Dictionary<string, string>();

    private void Awake()
    {
        // Surviving the scene change matters because DisplayUsername is a callback that can arrive
        // after LoadScene("index") has already run.
        DontDestroyOnLoad(transform.gameObject);

        // FB.Init completes asynchronously; SetInit runs when it finishes, and OnHideUnity runs
        // whenever the SDK hides or shows the game.
        FB.Init(SetInit, OnHideUnity);
    }

    void Update()
    {

    }

    void Start()
    {
        //Language
        string LanguageFBlogin = PlayerPrefs.GetString("Language");
        // Every launch resets adsCounter to 0 and firstPlay to 1.
        PlayerPrefs.SetInt("adsCounter", 0);
        PlayerPrefs.SetInt("firstPlay", 1);
        
        // Starts the 1.5 second loading overlay while the texts below are filled in.
        StartCoroutine("preLoadingTimer");

        // Any stored language other than "Turkish", including an empty value on first run, becomes
        // "English"; the result is saved back below.
        if (LanguageFBlogin.Equals("English"))
        {
            LanguageFBlogin = "English";
            bgLoadingText1.GetComponent<Text>().text = "Game is Loading";
            bgLoadingText2.GetComponent<Text>().text = "Please Wait...";
        }
        else if (LanguageFBlogin.Equals("Turkish"))
        {
            LanguageFBlogin = "Turkish";
            bgLoadingText1.GetComponent<Text>().text = "Oyun Hazırlanıyor";
            bgLoadingText2.GetComponent<Text>().text = "Lütfen Bekleyin...";

        }
        else
        {
            LanguageFBlogin = "English";
            bgLoadingText1.GetComponent<Text>().text = "Game is Loading";
            bgLoadingText2.GetComponent<Text>().text = "Please Wait...";
        }
        
        PlayerPrefs.SetString("Language", LanguageFBlogin);
        // The stored name and ID from earlier runs are overwritten with empty strings, so
        // PlayerName is empty until a login path sets it.
        PlayerPrefs.SetString("playerName", string.Empty);
        PlayerPrefs.SetString("_playerName", string.Empty);
        PlayerPrefs.SetString("playerID", string.Empty);
        PlayerName = PlayerPrefs.GetString("playerName").Trim();
        Debug.Log("fbScript Start");
    }

    private IEnumerator preLoadingTimer()
    {
        bgLoading.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        bgLoading.SetActive(false);
    }

    /// <summary>
    /// FB initilation
    /// </summary>
    private void SetInit()
    {
        // If a session already exists, the login button is hidden and the player goes straight to
        // "index" without pressing anything.
        if (FB.IsLoggedIn)
        {
            Debug.Log("FB is logged in");
            GameObject.FindGameObjectWithTag("FacebookLogButton").SetActive(false);
            animLoading.SetActive(true);
            DealWithFBMenus();
            // The scene loads without waiting for the FB.API reply started in DealWithFBMenus.
            SceneManager.LoadScene("index");

        }
        else
        {
            Debug.Log("FB is not logged in");
            PlayerName = PlayerPrefs.GetString("playerName");
            GameObject.FindGameObjectWithTag("FacebookLogButton").SetActive(true);
            animLoading.SetActive(false);
        }
    }

    /// <summary>
    /// Pauses the game
    /// </summary>
    /// <param name="isGameShown"></param>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // A timeScale of 0 freezes time-based updates while the SDK overlay hides the game; 1
            // resumes normal speed.
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// FB login
    /// </summary>
    public void FBlogin()
    {
        bgLoading.SetActive(true);

        // HasConnection makes a blocking HTTP request, so this call returns only after that
        // request succeeds or throws.
        if (HasConnection())
        {
            Debug.Log("FBlogin function");
            GameObject.FindGameObjectWithTag("FacebookLogButton").SetActive(false);
            animLoading.SetActive(true);
            var perms = new List<string>() { "public_profile" };

            FB.LogInWithReadPermissions(perms, AuthCallBack);
        }
        else
        {
            // With no connection, only the overlay is hidden; the login button was never hidden,
            // so the player can try again.
            bgLoading.SetActive(false);
        }
    }


    /// <summary>
    /// This will be used if there is none connection problem needed to AuthCallback
    /// </summary>
    public void FBlogin2()
    {
        Debug.Log("FBlogin function");
        var perms = new List<string>() { "public_profile" };

        // Makes the same permission request as FBlogin, but without the connectivity check or any
        // UI changes.
        FB.LogInWithReadPermissions(perms, AuthCallBack);
    }

    /// <summary>
    /// Controls Authentication
    /// </summary>
    /// <param name="result"></param>
    private void AuthCallBack(IResult result)
    {
        // There are three outcomes: an error restores the login UI; a live session fetches the
        // name and loads "index"; no error but no session also restores the UI.
        if (result.Error != null)
        {
            animLoading.SetActive(false);
            bgLoading.SetActive(false);
            btnFaceLogin.SetActive(true);
            Debug.Log(result.Error);
        }
        else if (FB.IsLoggedIn)
        {
            Debug.Log("FB is logged in");
            DealWithFBMenus();
            SceneManager.LoadScene("index");

        }
        else
        {
            Debug.Log("FB is not logged in");
            btnFaceLogin.SetActive(true);
            animLoading.SetActive(false);
            bgLoading.SetActive(false);
        }
    }

    /// <summary>
    /// FB menu settings
    /// </summary>
    private void DealWithFBMenus()
    {
        // Only first_name is requested, but DisplayUsername also reads "id" from the same response
        // dictionary.
        FB.API("/me?fields=first_name", HttpMethod.GET, DisplayUsername);
    }

    /// <summary>
    /// Displaying username
    /// </summary>
    /// <param name="result"></param>
    private void DisplayUsername(IResult result)
    {
        if (result.Error == null)
        {
            // The replacements map six Turkish letters to ASCII and leave others such as ç, ö and
            // ü unchanged; for example "yağış" becomes "yagis".
            PlayerName = (string)result.ResultDictionary["first_name"];
            PlayerName = PlayerName.Replace('ş', 's');
            PlayerName = PlayerName.Replace('Ş', 'S');
            PlayerName = PlayerName.Replace('ı', 'i');
            PlayerName = PlayerName.Replace('İ', 'I');
            PlayerName = PlayerName.Replace('Ğ', 'G');
            PlayerName = PlayerName.Replace('ğ', 'g');

            PlayerID = (string)result.ResultDictionary["id"];

            Debug.Log(PlayerName);
            Debug.Log(PlayerID);

            // The label is found by object name, so a SettingsManager object must exist in
            // whichever scene is loaded when this callback fires.
            GameObject.Find("SettingsManager").GetComponent<SettingsManager>().txtPlayerName.GetComponent<Text>().text = PlayerName;
            PlayerPrefs.SetString("playerName", PlayerName);
            PlayerPrefs.SetString("_playerName", PlayerName);
            PlayerPrefs.SetString("playerID", PlayerID);

            if (PhotonNetwork.AuthValues == null)
            {
                // An empty AuthenticationValues is created only when none exists; no fields are
                // filled here.
                PhotonNetwork.AuthValues = new AuthenticationValues();
            }

        }
        else
        {
            Debug.Log(result.Error + "username hatası");
        }
    }

    /// <summary>
    /// Control Username input field
    /// </summary>
    public void btnLogin()
    {
        // The nickname is read from the Text component of the object tagged "loginNick", trimmed
        // and cleaned with the same letter mapping as Facebook names.
        string playerNick = GameObject.FindGameObjectWithTag("loginNick").GetComponent<Text>().text.Trim();
        playerNick = playerNick.Replace('ş', 's');
        playerNick = playerNick.Replace('Ş', 'S');
        playerNick = playerNick.Replace('ı', 'i');
        playerNick = playerNick.Replace('İ', 'I');
        playerNick = playerNick.Replace('Ğ', 'G');
        playerNick = playerNick.Replace('ğ', 'g');

        Debug.Log(playerNick);
        // A blank or whitespace-only nickname trims to empty and does nothing; this path never
        // sets playerID, so it stays empty from Start.
        if (!playerNick.Equals(string.Empty))
        {
            bgLoading.SetActive(true);
            PlayerName = playerNick;
            PlayerPrefs.SetString("playerName", PlayerName);
            PlayerPrefs.SetString("_playerName", PlayerName);
            SceneManager.LoadScene("index");
        }
    }

    /// <summary>
    /// Control internet connection 
    /// </summary>
    /// <returns></returns>
    public static bool HasConnection()
    {
        // Opening the stream counts as connected, and the body is never read. Any exception, such
        // as DNS or timeout, returns false. The using blocks dispose the stream and the client.
        try
        {
            using (var client = new WebClient())
            {
                using (var stream = client.OpenRead("http://www.google.com"))
                {
                    Debug.Log("true döndü");
                    return true;
                }
            }
        }
        catch
        {
            Debug.Log("false döndü");
            return false;
        }
    }
}
