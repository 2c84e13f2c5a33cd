/*
 * GameLanguage holds every localisable Text and Image in the scene plus an English/Turkish sprite
 * pair for each image. Start reads the saved language and calls one of two setters. Each setter
 * overwrites every label and swaps each image's sprite. The sound toggles show On/Off from the
 * BgMusic and SoundEffects prefs. The setters are public, so other code can switch language at
 * runtime.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every field must be assigned in the Inspector. An unassigned one throws inside a setter, and the
/// assignments after it are skipped.
/// </summary>
public class GameLanguage : MonoBehaviour {

	///////GENERAL///////
	public Text txtStartGame;
	public Text txtDraw;
	public Text txtSync;
	public Text txtPokemon1;
	public Text txtSearching;
	public Text txtWait;
	public Text txtStarting;
	public Text txtCancel;
	public Text txtWord;
	public Text txtNewGameIn;
	public Text txtRank;
	public Text txtAllTime;
	public Text txtMonthly;
	public Text txtDaily;
	public Text txtSettings;
	public Text txtSoundSettings;
	public Text txtMusic;
	public Text txtSound;
	public Text txtSocialMedia;
	public Text txtLanguage;
	public Text txtAbout;
	public Text txtPrivacy;
	public Text txtRateUs;
	public Text txtShare;
	public Text txtAbout2;
	public Text txtOk;
	public Text txtAdv1;
	public Text txtAdv2;
	/// <summary>
	/// This is the Text on the purchase button; both languages give it the same price string.
	/// </summary>
	public Text btnAdv;
	public Text txtWord2;
	public Text txtHint;
	public Text txtWaitTurnEnd;

	/// <summary>
	/// Shows the active language's name, written in that language.
	/// </summary>
	public Text txtLanguageButton; 
	/// <summary>
	/// This label and txtSoundEffect show the saved on/off state, not a fixed caption.
	/// </summary>
	public Text txtBgButton;
	public Text txtSoundEffect;
	 
	//PRIVATE ROOM
	public Text txtPrivateRoom;
	public Text txtPrivateRoomChild; 
	public Text txtPrivateCreate;
	public Text txtPrivateCreateChild;
	public Text txtCreateBack;
	public Text txtCreateInput;

	public Text txtPrivateJoin;
	public Text txtPrivateJoinChild;
	public Text txtJoinBack;
	public Text txtJoinInput;

	//END OF GAME CANVAS
	public Text txtcrew;
	public Text txtGameEndRanking;
    public Text txtGameEndButtonOk;
	public Text txtHowToPlay;
	public Text txtShowAdsToLife;
 
	//EXIT GAME CANVAS
	public Text txtExitGamePanel;
	public Text txtExitGameYes;
	public Text txtExitGameNo;

	//UI
	public Text txtCaution;
	public Text txtGamePreparing1;
	public Text txtGamePreparing2;

	//////IMAGE LANGUAGES//////
	public Image soon;
	public Image avatars;
	public Image howToPlay;
	public Image correct;
	public Image imgPrivateRooms;
    public Image gameEndWinner;

	/// <summary>
	/// Each Image above takes the Tr or Eng sprite of its pair in the matching setter.
	/// </summary>
	public Sprite avatarsEng;
	public Sprite avatarsTr;
	public Sprite soonTr;
	public Sprite soonEng;
	public Sprite htpEng;
	public Sprite htpTr;
	public Sprite correctTr;
	public Sprite correctEng;
	public Sprite privateRoomsTr;
	public Sprite privateRoomsEng;
    public Sprite gameEndWinnerTr;
    public Sprite gameEndWinnerEng;

	////OTHER
	public string Language = string.Empty;
	/// <summary>
	/// A value of 1 is shown as Off and any other value as On; PlayerPrefs.GetInt returns 0 for a
	/// missing key, so first runs show On.
	/// </summary>
	protected int BgMusic;
	protected int SoundEffects;
 
	// Use this for initialization
	void Start () {

		BgMusic = PlayerPrefs.GetInt("BgMusic");
		SoundEffects = PlayerPrefs.GetInt("SoundEffects");
		Language = PlayerPrefs.GetString("Language");
 
		// This component reads the language but never saves it.
		if (Language.Equals("English")) {
			setLanguageToEnglish();
		} else if (Language.Equals("Turkish")) {
			setLanguageToTurkish();
		} else {
			setLanguageToEnglish();
		}
	}

	/// <summary>
	/// The sound prefs are re-read here so that a call after Start shows the current state of the
	/// toggles.
	/// </summary>
	public void setLanguageToTurkish() { 
		BgMusic = PlayerPrefs.GetInt("BgMusic");
		SoundEffects = PlayerPrefs.GetInt("SoundEffects");

		txtStartGame.text = "Oynamaya Başla";
		txtDraw.text = "Çiz, Tahmin Et, Eğlen!";
		txtSync.text = "Eş zamanlı oyuncular ile kendi çizim becerilerini\n ve tahmin yeteneğini yarıştır.";
		txtPokemon1.text = "Ödüllü Eğlenceli Turnuvalar \n Çok Yakında ...";
		txtSearching.text = "Rakip Aranıyor";
		txtWait.text = "Lütfen Bekleyin...";
		txtStarting.text = "Oyun Başlatılıyor";
		txtWord.text = "Kelime:";
		txtNewGameIn.text = "Yeni oyun başlatılıyor...";
		txtRank.text = "SIRALAMA";
		txtAllTime.text = "Tüm Zaman";
		txtMonthly.text = "Aylık";
		txtDaily.text = "Günlük";
		txtSettings.text = "AYARLAR";
		txtSoundSettings.text = "Ses Ayarları";
		txtMusic.text = "Müzik";
		txtSound.text = "Ses Efekti";
		txtSocialMedia.text = "Sosyal Ağ Bağlantıları";
		txtLanguage.text = "Dil Ayarları";
		txtAbout.text = "Künye";
		// Go by the texts, not the names: txtPrivacy holds the rate text, txtRateUs the like text
		// and txtShare the follow text.
		txtPrivacy.text = "Puan Ver";
		txtRateUs.text = "Beğen";
		txtShare.text = "Takip Et";
		txtAbout2.text = "KÜNYE";
		txtOk.text = "Tamam";
		txtAdv1.text = "+1 OYUN HAKKI DAHA ALMAK İÇİN\n BİR VİDEO İZLEYEBİLİRSİN";	 
		txtAdv2.text = "YA DA SINIRSIZ VE REKLAMSIZ\nBİR OYUN DENEYİMİ İÇİN TAM\nSÜRÜME GEÇEBİLİRSİN.";	 
		btnAdv.text = "9,99 ₺";
		txtWord2.text = "Kelime:";
		txtHint.text = "İpucu";
		txtWaitTurnEnd.text = "Sürenin Dolmasını Bekleyiniz...";
		txtCancel.text = "İptal Et";
		txtLanguageButton.text = "Türkçe";

		//PRIVATE ROOM

		txtPrivateRoom.text = "Arkadaşların ile Oyna  Çiz, Tahmin Et, Eğlen.";
		txtPrivateRoomChild.text = "Arkadaşların ile kendi çizim becerilerini\nve tahmin yeteneğini yarıştır...";
		txtPrivateCreate.text = "Oda Kur";
		txtPrivateCreateChild.text = "Oda Kur";
		txtCreateBack.text = "Geri";
		txtCreateInput.text = "Oda İsmi Giriniz...";

		txtcrew.text = "EKİP";
		txtGameEndRanking.text = "Sıralama";
		// The winner image is swapped here, among the end-of-game text assignments.
		gameEndWinner.sprite = gameEndWinnerTr;
        txtGameEndButtonOk.text = "Tamam";

		txtPrivateJoin.text = "Bağlan";
		txtPrivateJoinChild.text = "Bağlan";
		txtJoinBack.text = "Geri";
		txtJoinInput.text = "Oda İsmi Giriniz...";

		// Only the rules text for the how-to-play panel is set here; no scoring is computed in
		// this component.
		txtHowToPlay.text = "Sadece eğlence vaadediyoruz ...\n\nOyun minimum 3 maksimum 6 kişiyle anlık oynanır. Çizim odalarında oyuncu sayısı kadar tur döner, her oyuncuya bir çizim hakkı verilir, oyuncu gelen kelimeyi ne kadar iyi anlatır ve oyundaki kullanıcılar tahmin ederse her kullanıcıdan puan kazanır.\n\nPuanlama; Çizer bilen kişi sayısına göre\n\n1. Bilenden 10 Puan\n2. Bilenden 9 Puan\n3. Bilenden 8 Puan\n4. Bilenden 7 Puan\n5. Bilenden 6 Puan\n\npuanların toplamını kazanır.\n\nEğer çizer anlattığı kelimeden ipucu verirse verdiği her harf için tahmin eden oyunculardan 1'er puan kaybeder.\n\nTahmin eden oyuncular ise kelime tahmin sıralarına göre puanlanır\n\n1. Bilen 10 Puan\n2. Bilen 9 Puan\n3. Bilen 8 Puan\n4. Bilen 7 Puan\n5. Bilen 6 Puan\n\nOyunda rekabet yüksektir, her oyuncuya gelen çizim süresince ne kadar kullanıcı kelimeyi tahmin ederse sıralama hızla değişir.\n\nSüre; Çizer kelimeyi anlatırken tahmin eden oyunculardan ilk bilen  süreyi 15 saniyeye düşürür. Diğer kullanıcıların bu süre içinde tahminlerini yapması gerekmektedir. Sistemin bu şekilde çalışması rekabet ve eğlenceyi arttırır."; 

		//stores
		txtShowAdsToLife.text = "+1 Oyun Hakkı";	

		// 1 shows "Kapalı" (off), and any other value shows "Açık" (on).
		if (BgMusic == 1) {
			txtBgButton.text = "Kapalı";
		} else {
			txtBgButton.text = "Açık";
		}
		   
		if (SoundEffects == 1) {
			txtSoundEffect.text = "Kapalı";
		} else {
			txtSoundEffect.text = "Açık";
		}

		// These are the Turkish versions of the five images; the winner image was set earlier.
		soon.sprite = soonTr;
		avatars.sprite = avatarsTr;
		howToPlay.sprite = htpTr;
		correct.sprite = correctTr;
		imgPrivateRooms.sprite = privateRoomsTr;
 
		// These are the texts for the exit confirmation panel.
		txtExitGamePanel.text = "Oyundan Çıkmak İstediğinize\nEmin misiniz ?"; 
		txtExitGameYes.text = "Evet";
		txtExitGameNo.text = "Hayır";

		txtCaution.text = "UYAR";
		txtGamePreparing1.text = "Oyun Hazırlanıyor";
		txtGamePreparing2.text = "Lütfen Bekleyin...";
 	}

	/// <summary>
	/// Sets the same fields as the Turkish setter, in a different order. A label added to only one
	/// setter keeps whatever text the other setter left on it.
	/// </summary>
	public void setLanguageToEnglish() {
		BgMusic = PlayerPrefs.GetInt("BgMusic");
		SoundEffects = PlayerPrefs.GetInt("SoundEffects");
	 
		txtStartGame.text = "Play";
		txtDraw.text = "Draw, Guess and Have Fun!";
		txtSync.text = "Compete against online players\n and try to improve your drawing skills!";
		txtPokemon1.text = "Award-Winning Tournaments \n Coming Soon ...";
		txtSearching.text = "Searching for Players";
		txtWait.text = "Please Wait...";
		txtStarting.text = "Game is Starting";
		txtWord.text = "Word:";
		txtNewGameIn.text = "New Game is Starting...";
		txtRank.text = "RANKING";
		txtAllTime.text = "All Time";
		txtMonthly.text = "Monthly";
		txtDaily.text = "Daily";
		txtSettings.text = "SETTINGS";
		txtSoundSettings.text = "Sound Settings";
		txtMusic.text = "Music";
		txtSound.text = "Sound Effects";
		txtSocialMedia.text = "Social Network";
		txtLanguage.text = "Language";
		txtAbout.text = "Credits";
		txtPrivacy.text = "Rate Us";
		txtRateUs.text = "Like";
		txtShare.text = "Follow Us";
		txtAbout2.text = "CREDITS";
		txtOk.text = "Select";
		txtAdv1.text = "FOR AN EXTRA LIFE\n WATCH AN ADVERTISEMENT";	 
		txtAdv2.text = "OR YOU CAN PURCHASE\nTHE FULL VERSION.";	 
		btnAdv.text = "9,99 ₺";
		txtWord2.text = "Word:";
		txtHint.text = "Hint";
		txtWaitTurnEnd.text = "Wait for the next turn...";
		txtLanguageButton.text = "English";
		txtCancel.text = "Cancel";

		//private room
		txtPrivateRoom.text = "Play with friends  Draw, Guess, Fun.";
		txtPrivateRoomChild.text = "Compete against your friends\n and try to improve your drawing skills together!";
		// In this setter the crew label is set inside the private-room block.
		txtcrew.text = "CREW";

		txtPrivateCreate.text = "Create Room";
		txtPrivateCreateChild.text = "Create Room";
		txtCreateBack.text = "Back";
		txtCreateInput.text = "Enter Room Name...";

		txtPrivateJoin.text = "Join Room";
		txtPrivateJoinChild.text = "Join Room";
		txtJoinBack.text = "Back";
		txtJoinInput.text = "Enter Room Name...";

		txtGameEndRanking.text = "Ranking";
		gameEndWinner.sprite = gameEndWinnerEng;
        txtGameEndButtonOk.text = "Done";

		txtHowToPlay.text = "Promise for fun ! Join, Play, Have Fun,\n\nThe Game is played with at least three at most six people in real time. Every one will have a turn to draw.The person who is drawing gets the points according to the people who find the word. The more people know the more drawer gets the point.\n\nDrawer’s Grading :\n\n10 points from first finder.\n9 points from second finder.\n8 points from third finder.\n7 points from fourth finder.\n6 points from fifth finder.\n\nThe sum of these points will determine the drawer’s point.\n\nIf the drawer gives a clue for the word he/she loses 1 point from finders.\n\nFinder’s Grading:\n\n10 points for first finder.\n9 points for second finder.\n8 points for third finder.\n7 points for fourth finder.\n6 points for fifth finder.\n\nYou should find and make them find at the same time then !\n\nIf someone finds the word out while the drawer describing the word,  the time decreases to 15 seconds for other finders. This makes the competition harder but funnier !\n\nDECIDE ! Are you a good Drawer or a good Finder !";

		//stores
		txtShowAdsToLife.text = "+1 Game Life";	

		// This uses the same rule as the Turkish setter: 1 shows "Off" and anything else shows
		// "On".
		if (BgMusic == 1) {
			txtBgButton.text = "Off";
		} else {
			txtBgButton.text = "On";
		}   

		if (SoundEffects == 1) {
			txtSoundEffect.text = "Off";
		} else {
			txtSoundEffect.text = "On";
		}		

		// Restores the English sprites, so switching back from Turkish undoes every image swap.
		soon.sprite = soonEng;
		avatars.sprite = avatarsEng;
		howToPlay.sprite = htpEng;
		correct.sprite = correctEng;
		imgPrivateRooms.sprite = privateRoomsEng;
 
		txtExitGamePanel.text = "Are You Sure\nYou Want To Exit ?"; 
		txtExitGameYes.text = "Yes";
		txtExitGameNo.text = "No";

		// These are the caution and loading-panel texts, which finish the English set.
		txtCaution.text = "CAUTION";
		txtGamePreparing1.text = "Game is Preparing";
		txtGamePreparing2.text = "Please Wait...";
	}
}
