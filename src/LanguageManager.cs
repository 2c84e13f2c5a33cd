/*
 * Chooses the login screen language once at start and fills ten UI Text fields with the matching
 * English or Turkish strings. A language saved in PlayerPrefs under "Language" takes priority.
 * Without one, the device system language decides, and the choice is saved so later launches reuse
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageManager : MonoBehaviour {
    public Text TxtOnLogin, PlaceHolder, BtnLoginText, TxtOr, BtnFbText, TxtPrivacy, txtPreLoadCancel, txtPreLoad1, txtPreLoad2, txtGameIsStarting;
    public string Language=string.Empty;
	// Use this for initialization
	void Start () {
        Debug.Log(Application.systemLanguage);
        // GetString returns an empty string when the key has never been set, so a first launch
        // falls through to the system-language branch.
        Language = PlayerPrefs.GetString("Language");
        Debug.Log(Language);
        if (Language.Equals("English"))
        {
            setLanguageToEnglish();
        }
        else if (Language.Equals("Turkish"))
        {
            setLanguageToTurkish();
        }
        else
        {
            // systemLanguage is an enum, so its name is compared as text; Turkish maps to Turkish,
            // and every other language, English included, ends in English.
            if (Application.systemLanguage.ToString().Equals("Turkish"))
            {
                PlayerPrefs.SetString("Language", "Turkish");
                setLanguageToTurkish();
            }
            else if (Application.systemLanguage.ToString().Equals("English"))
            {
                PlayerPrefs.SetString("Language", "English");
                setLanguageToEnglish();
            }
            else
            {
                PlayerPrefs.SetString("Language", "English");
                setLanguageToEnglish();
                }
        }
	}
	
    /// <summary>
    /// Each setter overwrites all ten referenced Text components, so every one must be assigned in
    /// the inspector or the first unassigned one throws and the rest keep their old text.
    /// </summary>
    void setLanguageToTurkish()
    {
        TxtOnLogin.text = "Hemen Oynamak İçin Giriş Yap";
        PlaceHolder.text = "Kullanıcı Adı";
        BtnLoginText.text = "Giriş Yap";
        TxtOr.text = "Ya Da\nPuanlarının Kaybolmaması, Hediyeler\nVe Arkadaşlarınla Birlikte Eğlenmek İçin;";
        BtnFbText.text = "Facebook ile Oturum Aç";
        TxtPrivacy.text = "FunDraw, sizin adınıza herhangi bir paylaşımda bulunmayacaktır.";
        txtPreLoadCancel.text = "İptal Et";
        txtPreLoad1.text = "Oyun Hazırlanıyor";
        txtPreLoad2.text = "Lütfen Bekleyin...";
        txtGameIsStarting.text = "Oyun Başlatılıyor...";
    }
    void setLanguageToEnglish()
    {
        TxtOnLogin.text = "Login To Play!";
        PlaceHolder.text = "Username";
        BtnLoginText.text = "Login";
        TxtOr.text = "OR\nFor Leaderboard, Surprises\nAnd to Play With Your Friends;";
        BtnFbText.text = "Login With Facebook";
        TxtPrivacy.text = "FunDraw, will not post anything on Facebook.";
        txtPreLoadCancel.text = "Cancel";
        txtPreLoad1.text = "Game is Preparing";
        txtPreLoad2.text = "Please Wait...";
        txtGameIsStarting.text = "Game is Starting...";
    }
}
