/*
 * Runs one room of a turn-based drawing and guessing game over Photon. The master client starts as
 * drawer, PunTurnManager times each turn, and RPCs sent AllBufferedViaServer keep every client's
 * timers, panels and drawer state in step; these buffered calls are also replayed to players who
 * join later. A turn ends when the timer expires, when enough players press caution, or when the
 * drawer leaves. The drawer's points are then added and scores fetched, and the master passes the
 * turn to the next player by ID. Players are marked red in nextPlayerRPC as they take the turn, so
 * reaching a red next player ends the game, uploads scores and returns to the index scene.
 */
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using Photon;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.UI;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.user;
using com.shephertz.app42.paas.sdk.csharp.game;
using UnityEngine.SceneManagement;

public class GameManager : PunBehaviour, IPunTurnManagerCallbacks {
	private MultiplayerManager multi;
	private PhotonView photonView;
	private PunTurnManager turnManager;
	
	public GameObject PlayerPanel;
	public GameObject UserPanel;
	public Canvas MenuCanvas;
	public GameObject MyPlayer;
	public GameObject ColorBrushManager;
	public GameObject txtTimePlayer, txtTimeUser;
	public int counter;
	private RandomWord randomWord;
	public SimpleKeyboard keyboard;
	public GameObject btnPlay, inptName;
	public GameObject imgPlayerClock, imgUserClock;
	public GameObject winMsg;
	public GameObject ChatManager;
	/// <summary>
	/// True once the turn is over; Update then blanks the clock text instead of showing the
	/// remaining seconds.
	/// </summary>
	protected bool playerPass = false;
	public GameObject btnPass;
	protected string avatarPath;
	public GameObject WinScreenPanel;
	public GameObject pleaseWaitPanel;
	public Image drawerPhoto;
	public GameObject EndTurnScore;
	/// <summary>
	/// Set once the turn has been cut to 15 seconds after a correct guess, so setWinGameTime does
	/// not cut it again; setStartGameTimeRPC clears it.
	/// </summary>
	protected bool winnerRoundTime = false;
	public Text Word;
	public GameObject adManager;
	public GameObject RoundTimerAnimationPlayer;
	public GameObject RoundTimerAnimationUser;
	/// <summary>
	/// Guards the ticking-clock effect so the master sends playTicTacFunc only once in the last 15
	/// seconds of a turn.
	/// </summary>
	private bool playTicTac = false;
	public GameObject TicTacObject;
	public GameObject pnlLagWarning;
	public GameObject bgLoading;
	public bool endGameBool = false;
	public GameObject endGameAnim;
	public GameObject endGamePanel;
	private int gameCounter;
	public List<GameObject> endGameRank= new List<GameObject> ();
	public bool isRoomFull = false;

	private string PlayerName;
	/// <summary>
	/// Player ID of the current drawer; OnEndTurn counts the rotation from it.
	/// </summary>
	private int CurrentDrawerID;
	/// <summary>
	/// Caution presses this turn, counted on every client by cautionCounterRpc and reset to 0 in
	/// nextPlayerRPC.
	/// </summary>
	public int numberOfCaution = 0;
	public bool cautionFull;
	public GameObject btnCaution;

	public int currentPlayerID = 1;

	/// <summary>
	/// Every client first marks itself as non-drawer and publishes its name and avatar. Only the
	/// master then flips itself to drawer, hides the loading background and starts the first turn;
	/// other clients wait for the turn RPCs.
	/// </summary>
	void Start () {
		PlayerPrefs.SetInt ("isRoomFull", 0);
		avatarPath = PlayerPrefs.GetString("AvatarName");
		PlayerName = PlayerPrefs.GetString ("playerName");

		playerPass = false;
		counter = 0;

		MyPlayer = GameObject.Find ("Moi");
		photonView = PhotonView.Get (this);
		randomWord = GetComponent<RandomWord> ();


		turnManager = gameObject.AddComponent<PunTurnManager> ();
		turnManager.TurnManagerListener = this;
		// One second longer than the 90 shown by the radial timers, so the truncated countdown
		// text starts at 90.
		turnManager.TurnDuration = 91f;

		StartCoroutine ("CycleRemoteHandCoroutine");

		gameObject.GetComponent<ScoreManager> ().enabled = true;

		GameObject.FindGameObjectWithTag ("BackendManager").GetComponent<LifeManager>().setLifeCount(false);

		ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable() {
			{ "isDrawer", "false" },
			{ "drawerName", PlayerPrefs.GetString("playerName")},
			{ "avatarPath", PlayerPrefs.GetString("AvatarName")}
		};

		PhotonNetwork.player.SetCustomProperties (props);
		Debug.Log (PhotonNetwork.player.customProperties ["isDrawer"]);

		if(PhotonNetwork.isMasterClient){
			ExitGames.Client.Photon.Hashtable props2 = new ExitGames.Client.Photon.Hashtable() {
				{ "isDrawer", "true" }
			};

			PhotonNetwork.player.SetCustomProperties (props2);
			Debug.Log (PhotonNetwork.player.customProperties ["isDrawer"]);

			bgLoading.SetActive (false);
			this.CurrentDrawerID = PhotonNetwork.player.ID;
			StartTurn();

		}
	}

	/// <summary>
	/// After half a second, ends the game through the scoreboard path if fewer than two players are
	/// in the room.
	/// </summary>
	IEnumerator CheckStartPlayerCount ()
	{
		yield return new WaitForSeconds (0.5f);
		if(PhotonNetwork.playerList.Length < 2) {
			StartCoroutine ("dcScoreBoardEndGame");
		}
	}
	public void setStartGameTime()
	{
		photonView.RPC ("setStartGameTimeRPC", PhotonTargets.AllBufferedViaServer, new object[0]);
	}


	[PunRPC]
	private void setStartGameTimeRPC ()
	{
		turnManager.TurnDuration = 91f;
		RoundTimerAnimationPlayer.GetComponent<RadialTimer> ().TurnTime = 90;
		RoundTimerAnimationUser.GetComponent<RadialTimer> ().TurnTime = 90;
		winnerRoundTime = false;
	}


	/// <summary>
	/// Cuts the turn to about 15 remaining seconds for everyone. This happens only the first time
	/// in a turn, and only while more than 15 seconds remain, so the cut never lengthens a turn.
	/// </summary>
	public void setWinGameTime() {
		if (!winnerRoundTime) {
			if (turnManager.RemainingSecondsInTurn > 15) {
				photonView.RPC("setWinGameTimeRPC", PhotonTargets.AllBufferedViaServer, new object[0]);
			}
		}
	}

	[PunRPC]

	private void setWinGameTimeRPC(){
		// The duration becomes elapsed time plus 16, leaving 16 seconds. For example, 40 s elapsed
		// gives TurnDuration 56 and a radial TurnTime of 55.
		turnManager.TurnDuration = 16f + turnManager.ElapsedTimeInTurn;
		RoundTimerAnimationPlayer.GetComponent<RadialTimer>().TurnTime = 15 + (int)turnManager.ElapsedTimeInTurn;
		RoundTimerAnimationUser.GetComponent<RadialTimer>().TurnTime = 15 + (int)turnManager.ElapsedTimeInTurn;
		playTicTacFunc();
		winnerRoundTime = true;

	}


	/// <summary>
	/// One second after it starts, shows the wait panel and hides the keyboard if the chosen word
	/// is still blank after trimming.
	/// </summary>
	IEnumerator checkWord (){
		yield return new WaitForSeconds (1f);
		Debug.Log (randomWord.Word);
		string _word = randomWord.Word.Trim();
		if(_word.Equals(string.Empty)) {
			keyboard.ShowSpaceBar(false);
			keyboard.gameObject.SetActive(false);
			pleaseWaitPanel.SetActive(true);
		}else {
			pleaseWaitPanel.SetActive(false);
		}
	}

	/// <summary>
	/// Runs every frame on every client. It leaves to the index scene if the room or the Moi object
	/// is gone, watches ping, refreshes the clock text, gates the pass button and ticking effect,
	/// and keeps the room open or closed.
	/// </summary>
	void Update() {
		if (!PhotonNetwork.inRoom || GameObject.Find("Moi") == null) {
			PhotonNetwork.Disconnect();

			UnityEngine.SceneManagement.SceneManager.LoadScene("index");
			return;
		}

		// Above 800 ms the warning shows and LagTimer runs; when ping drops back, the timer stops,
		// so only sustained lag can disconnect.
		if (PhotonNetwork.GetPing () > 800) {
			pnlLagWarning.SetActive (true);
			StartCoroutine ("LagTimer");  
		} else {
			pnlLagWarning.SetActive (false);
			StopCoroutine ("LagTimer");
		}

		// Game time end
		if(turnManager.TurnDuration > 0f && playerPass == false ) {
			// The cast truncates, so 12.7 seconds left shows as 12.
			txtTimePlayer.GetComponent<Text>().text = ((int)turnManager.RemainingSecondsInTurn).ToString();
			txtTimeUser.GetComponent<Text> ().text = ((int)turnManager.RemainingSecondsInTurn).ToString ();
		}else {
			txtTimePlayer.GetComponent<Text>().text = " ";
			txtTimeUser.GetComponent<Text> ().text = " ";

			imgPlayerClock.GetComponent<Image>().enabled = false;
			imgUserClock.GetComponent<Image>().enabled = false;
		}

		// Passing is disabled in the last five seconds, and the label is dimmed by lowering its
		// alpha from 255 to 50.
		if (turnManager.RemainingSecondsInTurn < 5f) {
			btnPass.GetComponent<Button> ().interactable = false;
			btnPass.GetComponentInChildren<Text> ().color = new Color32 (50, 50, 50, 50);
		}else{
			btnPass.GetComponent<Button> ().interactable = true;
			btnPass.GetComponentInChildren<Text> ().color = new Color32 (50, 50, 50, 255);
		}

		// Only the master triggers the ticking effect, and only once per turn, because the RPC
		// sets playTicTac on each client.
		if (turnManager.RemainingSecondsInTurn < 16 && !playTicTac && PhotonNetwork.isMasterClient) {
			photonView.RPC ("playTicTacFunc", PhotonTargets.AllBufferedViaServer, new object[0]);
		}

		if (turnManager.RemainingSecondsInTurn > 15) {
			TicTacObject.SetActive (false);
			playTicTac = false;
		}

		// Close the room near the end of the turn, at game end or when full.
		if (turnManager.RemainingSecondsInTurn < 16 || endGameBool || isRoomFull) {
			roomClosed();
		} else {
			roomOpen ();
		}

		// Six players marks the room full, and this flag then keeps the room closed through the
		// check above.
		if (PhotonNetwork.room.playerCount == 6 && !isRoomFull) {
			isRoomFull = true;
		}

		// The master ends the turn when caution presses reach a threshold for the room size: 1 of
		// 2, 2 of 3, 3 of 4, 3 of 5 and 4 of 6 players. cautionFull stops this firing again before
		// nextPlayerRPC resets it.
		if((numberOfCaution > 0) && PhotonNetwork.isMasterClient && !cautionFull)
		{
				if(PhotonNetwork.room.playerCount == 2 && numberOfCaution == 1 ){
					cautionFullMethod();

				}
				if(PhotonNetwork.room.playerCount == 3 && numberOfCaution == 2 ){
					cautionFullMethod();
				}
				if(PhotonNetwork.room.playerCount == 4 && numberOfCaution == 3 ){
					cautionFullMethod();
				}
				if(PhotonNetwork.room.playerCount == 5 && numberOfCaution == 3 ){
					cautionFullMethod();
				}
			if(PhotonNetwork.room.playerCount == 6 && numberOfCaution == 4 ){
				cautionFullMethod();
			}
		}
	}


	protected void cautionFullMethod(){
		cautionFull = true;
		OnTurnTimeEnds (2);
	}


	protected void roomOpen() {
		PhotonNetwork.room.open = true;
	}

	protected void roomClosed() {
		PhotonNetwork.room.open = false;
	}

	/// <summary>
	/// After five seconds, disconnects if ping is still above 700 ms, a lower bar than the 800 ms
	/// that started the timer.
	/// </summary>
	IEnumerator LagTimer() {
		yield return new WaitForSeconds (5);
		if (PhotonNetwork.GetPing () > 700) {
			PhotonNetwork.Disconnect ();
			UnityEngine.SceneManagement.SceneManager.LoadScene("index");
		}
	}


	/// <summary>
	/// Rechecks the time locally, so a buffered call replayed while more than 15 seconds remain
	/// does nothing.
	/// </summary>
	[PunRPC]
	protected void playTicTacFunc() {
		if (turnManager.RemainingSecondsInTurn < 16 && !playTicTac) {
			TicTacObject.SetActive (true);
			playTicTac = true;
		}
	}


	public IEnumerator CycleRemoteHandCoroutine()
	{
		yield return new WaitForSeconds(0.5f);
	}

/*inGame*/
	/**
     * Called when the turn timer runs out.
     *
     * @param turn      The number of the turn.
     */
	public void OnTurnTimeEnds(int turn) {

		// The master stops the turn for everyone. A non-master acts only if it is the drawer,
		// shortening the turn to half a second on all clients so the shared timer expires almost
		// at once.
		if (PhotonNetwork.isMasterClient) {
			Debug.Log ("tursonu");
			Debug.Log ("onturntimeEnds");
			Debug.Log (PhotonNetwork.masterClient);
			// Round-trips through SetStopTurn, where only the master goes on to broadcast
			// stopTimerRPC.
			photonView.RPC ("SetStopTurn", PhotonTargets.AllBufferedViaServer, new object[0]);
		} else {
			Debug.Log ("tursonu");
			Debug.Log ("onturntimeEnds");
			Debug.Log (PhotonNetwork.masterClient);
			bool isDrawer = GameObject.Find ("Moi").GetComponentInChildren<DrawLine> ().isDrawer;

			if (isDrawer) {
				photonView.RPC("setOnTurnTimeEnds", PhotonTargets.AllBufferedViaServer, new object[0]);
			}
		}
	}

	[PunRPC]
	private void setOnTurnTimeEnds() {
		turnManager.TurnDuration = 0.5f;
	}


	[PunRPC]
	public void SetStopTurn () {
		if (PhotonNetwork.isMasterClient) {
			stopTimer ();
		}

	}

	private void stopTimer()
	{
		photonView.RPC ("stopTimerRPC", PhotonTargets.AllBufferedViaServer, new object[0]);
	}

	/// <summary>
	/// Ends the turn on every client: hides panels and keyboard, reveals the word, clears chat
	/// bubbles, sends the drawing through SendBin and shows the end-of-turn score.
	/// </summary>
	[PunRPC]
	private void stopTimerRPC() {
		TicTacObject.SetActive (false);
		playerPass = true;
		txtTimePlayer.GetComponent<Text>().text = "Turn Over";
		txtTimeUser.GetComponent<Text>().text = "Turn Over";
		imgPlayerClock.GetComponent<Image>().enabled = false;
		imgUserClock.GetComponent<Image>().enabled = false;
		playTicTac = true;
		keyboard.ShowSpaceBar(false);
		keyboard.gameObject.SetActive(false);
		winMsg.SetActive(false);
		UserPanel.SetActive(false);
		PlayerPanel.SetActive(false);
		Word.text = gameObject.GetComponentInChildren<RandomWord> ().Word;
		ChatManager.GetComponent<ChatManager> ().removeChatBubblePrefabs ();
		ColorBrushManager.GetComponentInChildren<SendBin>().Envoi();
		WinScreenPanel.SetActive(false);
		pleaseWaitPanel.SetActive(false);
		TicTacObject.SetActive (false);
		EndTurnScore.SetActive (true);

		// Only the drawer scores. Each correct guesser adds 10 minus the guesser's order minus the
		// hints used; for example, 3 winners with 1 hint add 9 + 8 + 7 = 24.
		bool isDrawer = GameObject.Find ("Moi").GetComponentInChildren<DrawLine> ().isDrawer;
		if (isDrawer) {
			int winnerCount = GameObject.FindGameObjectWithTag("ChatManager").GetComponent<ChatManager>().NumberOfWinners;
			int numberOfhint = GameObject.FindGameObjectWithTag("GameManager").GetComponent<RandomWord> ().NumberOfHint;
			string PlayerName = PlayerPrefs.GetString ("playerName");
			// The score is kept as a string custom property keyed by the player's name; int.Parse
			// throws if it is missing or not a number.
			int oldScore = int.Parse (PhotonNetwork.player.customProperties [PlayerName].ToString ());

			for (int i = 0; i < winnerCount; i++) {
				oldScore = oldScore + (10 - i - numberOfhint);
			}

			Debug.Log ("setDrawerScore");

			ExitGames.Client.Photon.Hashtable props2 = new ExitGames.Client.Photon.Hashtable() {
				{ PlayerName, oldScore.ToString ()}
			};

			PhotonNetwork.player.SetCustomProperties (props2);
			Debug.Log (PhotonNetwork.player.customProperties [PlayerName]);

			// Every client then runs ScorTimer, but only the master continues to OnTurnCompleted.
			photonView.RPC ("scoreTimerRPC", PhotonTargets.AllBufferedViaServer, new object[0]);
		}
	}

	[PunRPC]
	public void scoreTimerRPC (){
		StartCoroutine ("ScorTimer");
	}
	/// <summary>
	/// Fetches the score list after 1 s. Two seconds later the master alone completes the turn, so
	/// the handover runs only once.
	/// </summary>
	IEnumerator ScorTimer() {
		yield return new WaitForSeconds (1f);
		Debug.Log ("getScore");
		gameObject.GetComponent<ScoreManager> ().getScoreList (); 
		yield return new WaitForSeconds (2f);
		if (PhotonNetwork.isMasterClient) {
			this.OnTurnCompleted(2);
		}
	}

	/*inGame*/
	/**
     * Called when a turn is completed.
     *
     * @param turn      The number of the turn that completed.
     */
	public void OnTurnCompleted(int turn) {
		Debug.Log ("OnTurnCompleted calıstı");
		if (PhotonNetwork.isMasterClient) {
			OnEndTurn ();
		}
	}

	/// <summary>
	/// Looks up the player after the current drawer. If that player is not red, it receives the
	/// turn; otherwise the rotation has reached a player already marked red, so the master closes
	/// the room and ends the game.
	/// </summary>
	public void OnEndTurn() {
		Debug.Log ("On EndTurn calisti");
		if (PhotonNetwork.isMasterClient) {
			Debug.Log ("On EndTurn calisti");


			if (PhotonPlayer.Find(CurrentDrawerID).GetNext().GetTeam () != PunTeams.Team.red) {
				Debug.Log ("onEndTurn u calsıtırdım \"" + PhotonNetwork.player.name + "\"");

				nextPlayer (PhotonPlayer.Find(CurrentDrawerID).GetNext().ID);
			} else {
				PhotonNetwork.room.open = false;
				StartCoroutine ("EndGameTimer");
			}
		}
	}
		
	/// <summary>
	/// After 1.5 s, tells all clients to finish the game.
	/// </summary>
	IEnumerator EndGameTimer() {
		yield return new WaitForSeconds (1.5f);
		Debug.Log ("DC Calisti");
		photonView.RPC ("DisconnectAllPlayersRPC", PhotonTargets.AllBufferedViaServer, new object[0]);
	}

	/// <summary>
	/// Each client uploads its own final score from ScoreListDict, but only when the stored player
	/// ID is longer than 10 characters and the score is positive. A name missing from the
	/// dictionary throws. Setting endGameBool keeps the room closed through Update.
	/// </summary>
	[PunRPC]
	private void DisconnectAllPlayersRPC() {
		string PlayerName = PlayerPrefs.GetString ("playerName");
		double score = gameObject.GetComponent<ScoreManager> ().ScoreListDict [PlayerName];

		if (PlayerPrefs.GetString ("playerID").Length > 10 && score > 0) {
			Debug.Log ("Kayıt atıyo");
			GameObject.FindGameObjectWithTag ("BackendManager").GetComponent<BackendManager> ().setNewScore (score);
		}

        endGameBool = true;
		endGameAnim.SetActive(true);
		endGamePanel.SetActive (true);

		StartCoroutine ("getEndGameScorListEnumerator");
	}


	IEnumerator getEndGameScorListEnumerator () {
		yield return new WaitForSeconds (0.5f);
		GetComponent<ScoreManager> ().getEndGameScoreList ();
	}

	/*inGame*/
	public IEnumerator ShowResultsBeginNextTurnCoroutine() {
		yield return new WaitForSeconds(0.5f);
	}

	/*inGame*/
	/**
     * Picks a word and begins the turn for the drawer.
     */
	public void StartTurn() {
		// Every caller picks a word, but only the drawer begins the PunTurnManager turn.
		randomWord.GetRandomWord ();

		bool isDrawer = GameObject.Find ("Moi").GetComponentInChildren<DrawLine> ().isDrawer;
		if (isDrawer) {
			turnManager.BeginTurn ();
		}
	}

	public void endGame() {
		// Only the master sends the stop and end-game RPCs, so they reach every client once.
		photonView.RPC ("endGameRPC", PhotonTargets.MasterClient, new object[0]);
	}


	[PunRPC]
	private void endGameRPC() {
		stopTimer ();
		StartCoroutine ("EndGameTimer");
	}

	/// <summary>
	/// Resets the local turn UI and radial timers, and setStartGameTime restores the 91-second
	/// duration and clears winnerRoundTime on all clients. The drawer also shows the win message
	/// and broadcasts its name and avatar for the top bar.
	/// </summary>
	public void OnTurnBegins(int turn) {
		playerPass = false;
		gameCounter = 85;
		photonView.RPC ("setEnableKeyboardRPC", PhotonTargets.AllBufferedViaServer, new object[0]);
		imgPlayerClock.GetComponent<Image>().enabled = true;
		imgUserClock.GetComponent<Image>().enabled = true;
		EndTurnScore.SetActive (false);
		winMsg.SetActive (false);
		ColorBrushManager.GetComponentInChildren<SendBin>().Envoi();
		btnPass.GetComponent<Button>().interactable = true;
		btnPass.GetComponentInChildren <Text>().color = new Color32(50, 50, 50, 255);
		setStartGameTime ();
		RoundTimerAnimationPlayer.GetComponent <RadialTimer> ().currentAmount = 0f; 
		RoundTimerAnimationUser.GetComponent <RadialTimer> ().currentAmount = 0f; 
		playTicTac = false;
		TicTacObject.SetActive (false);

		bool isDrawer = GameObject.Find ("Moi").GetComponentInChildren<DrawLine> ().isDrawer;
		if(isDrawer) {
			winMsg.SetActive (true);
			string playerName = PlayerPrefs.GetString ("playerName");
			setDrawerName (playerName, avatarPath);
		}
	}

	public void setDrawerName (string playerName, string avatarPath)
	{
		photonView.RPC ("setDrawerNameRPC", PhotonTargets.AllBufferedViaServer, new object[]
			{
				playerName,
				avatarPath
			});
	}

	[PunRPC]
	public void setDrawerNameRPC (string _name, string _avatar)
	{
		GameObject.FindGameObjectWithTag ("topbarPlayerName").GetComponent<Text> ().text = _name;
		// The avatar path doubles as a tag: the sprite is copied from the object carrying that
		// tag.
		drawerPhoto.GetComponent<Image> ().sprite = GameObject.FindGameObjectWithTag (_avatar).GetComponent<Image> ().sprite;
	}


	[PunRPC]
	private void setEnableKeyboardRPC() {
		// Clears the typed text and the correct-guess count, which stopTimerRPC and showTurnEnd
		// use for the drawer's points.
		keyboard.SetText (string.Empty);
        keyboard.ShowSpaceBar(true);
        keyboard.gameObject.SetActive(true);
		GameObject.FindGameObjectWithTag ("ChatManager").GetComponent<ChatManager> ().NumberOfWinners = 0;

	}

	//inGame
	public void nextPlayer(int ID) {
		photonView.RPC ("nextPlayerRPC", PhotonTargets.AllBufferedViaServer, new object[]{ID});
	}

	[PunRPC]
	private void nextPlayerRPC(int ID) {
		counter++;
		MyPlayer.GetComponentInChildren<DrawLine> ().isDrawer = false;

		ExitGames.Client.Photon.Hashtable props2 = new ExitGames.Client.Photon.Hashtable() {
			{ "isDrawer", "false" }
		};

		PhotonNetwork.player.SetCustomProperties (props2);
		Debug.Log (PhotonNetwork.player.customProperties ["isDrawer"]);
		WinScreenPanel.SetActive(false);
		pleaseWaitPanel.SetActive(false);
		// playerPass and playTicTac stay true until OnTurnBegins clears them, keeping the clock
		// blank and the ticking off in the gap between turns.
		playerPass = true;
		TicTacObject.SetActive (false);
		playTicTac = true;
		PlayerPanel.SetActive (false);
		UserPanel.SetActive (true);

		currentPlayerID = ID;
		CurrentDrawerID = ID;
        numberOfCaution = 0;
        cautionFull = false;
		btnCaution.GetComponent<Button>().interactable = true;

		if (PhotonNetwork.player.ID == ID) {
			PhotonNetwork.player.SetTeam (PunTeams.Team.red);
			GameObject.Find ("Moi").GetComponentInChildren<DrawLine> ().isDrawer = true;

			ExitGames.Client.Photon.Hashtable props3 = new ExitGames.Client.Photon.Hashtable() {
				{ "isDrawer", "true" }
			};

			PhotonNetwork.player.SetCustomProperties (props3);
			Debug.Log (PhotonNetwork.player.customProperties ["isDrawer"]);
			PlayerPanel.SetActive (true);
			UserPanel.SetActive (false);

			StartTurn();
		}
	}

	/*Ignore*/
	public void OnPlayerMove(PhotonPlayer player, int turn, object move) {
	}

	/*Ignore*/
	public void OnPlayerFinished(PhotonPlayer player, int turn, object move) {
	}

	public void btnCancel() {
		PhotonNetwork.Disconnect ();


		UnityEngine.SceneManagement.SceneManager.LoadScene("index");
	}

	public void btnEndGameOkay() {
		PhotonNetwork.Disconnect ();


		UnityEngine.SceneManagement.SceneManager.LoadScene("index");
	}


	public void playerDisconnected(PhotonPlayer player){
		StartCoroutine ("dcScoreBoard",player);
	}

	/// <summary>
	/// After 2 s, acts only if the leaver was the drawer. A next ID lower than the leaver's means
	/// the rotation wrapped: with players 1, 2 and 3, drawer 3 leaving gives next 1, so the game
	/// ends; otherwise the next player draws.
	/// </summary>
	IEnumerator dcScoreBoard (PhotonPlayer player)
	{
		Debug.Log ("dcScoreBoard Calıstı");
		yield return new WaitForSeconds (2);
		Debug.Log (PhotonNetwork.playerList.Length);
		if (PhotonNetwork.playerList.Length > 1) {
			if (currentPlayerID == player.ID) {
				if (player.ID > player.GetNext ().ID) {
					StartCoroutine ("dcScoreBoardEndGame");
				} else {
					StartCoroutine ("DcNextTurn", player);
				}
			}
			Debug.Log (player.GetNext ().ID);

		} else {
			Debug.Log ("Calistii");
			if (!isActiveAndEnabled) {
				if (!(PhotonNetwork.isMasterClient && PhotonNetwork.player.GetTeam() == PunTeams.Team.red)) {
					PhotonNetwork.player.SetTeam (PunTeams.Team.red);
					Debug.Log (PhotonNetwork.player.GetTeam());
					PhotonNetwork.SetMasterClient (PhotonNetwork.player);
					Debug.Log (PhotonNetwork.masterClient.ID);
				}
			} else {
				StartCoroutine ("dcScoreBoardEndGame");
			}
		}
	}

	/// <summary>
	/// Shows the turn end and fetches scores after 1 s; RankListEnumerator then uploads the score
	/// and leaves 3 s later.
	/// </summary>
	IEnumerator dcScoreBoardEndGame(){
		showTurnEnd ();		
		yield return new WaitForSeconds (1);
		Debug.Log ("getScore");
		gameObject.GetComponent<ScoreManager> ().getScoreList ();
		StartCoroutine ("RankListEnumerator");
	}

	IEnumerator RankListEnumerator() {
		yield return new WaitForSeconds (3f);
		Debug.Log ("DC Calisti");
		string PlayerName = PlayerPrefs.GetString ("playerName");
		double score = gameObject.GetComponent<ScoreManager> ().ScoreListDict [PlayerName];
		if (PlayerPrefs.GetString ("playerID").Length > 10 && score > 0) {
			Debug.Log ("Kayıt atıyo");
			GameObject.FindGameObjectWithTag ("BackendManager").GetComponent<BackendManager> ().setNewScore (score);
		}
		PhotonNetwork.Disconnect ();
        UnityEngine.SceneManagement.SceneManager.LoadScene("index");
	}

	/// <summary>
	/// Shows the same turn-end display, then after 4 s in total hands the turn to the player after
	/// the one who left.
	/// </summary>
	IEnumerator DcNextTurn (PhotonPlayer player){
		showTurnEnd ();
		yield return new WaitForSeconds (1);
		Debug.Log ("getScore");
		gameObject.GetComponent<ScoreManager> ().getScoreList ();
		yield return new WaitForSeconds (3);
		nextPlayer (player.GetNext ().ID);
	}

	/// <summary>
	/// Local counterpart of stopTimerRPC. It takes the drawer's base score from ScoreListDict
	/// instead of the custom property and sends the new total through the setDrawerScore RPC.
	/// </summary>
	public void showTurnEnd() {
		playerPass = true;
		keyboard.ShowSpaceBar(false);
		keyboard.gameObject.SetActive(false);
		winMsg.SetActive(false);
		UserPanel.SetActive(false);
		PlayerPanel.SetActive(false);
		Word.text = gameObject.GetComponentInChildren<RandomWord> ().Word;
		ChatManager.GetComponent<ChatManager> ().removeChatBubblePrefabs ();
		ColorBrushManager.GetComponentInChildren<SendBin>().Envoi();
		WinScreenPanel.SetActive(false);
		pleaseWaitPanel.SetActive(false);
		TicTacObject.SetActive (false);
		EndTurnScore.SetActive (true);

		bool isDrawer = GameObject.Find ("Moi").GetComponentInChildren<DrawLine> ().isDrawer;
		if(isDrawer) {
			int winnerCount = GameObject.FindGameObjectWithTag ("ChatManager").GetComponent<ChatManager> ().NumberOfWinners;
			int numberOfhint = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<RandomWord> ().NumberOfHint;
			string PlayerName = PlayerPrefs.GetString("playerName");
			int oldScore = gameObject.GetComponent<ScoreManager>().ScoreListDict[PlayerName];

			for(int i = 0; i< winnerCount; i++) {
				oldScore = oldScore + (10 - i - numberOfhint);
			}

			photonView.RPC ("setDrawerScore", PhotonTargets.AllBufferedViaServer, new object[]
				{
					PlayerName,
					oldScore
				});
		}
	}


	/// <summary>
	/// The button stays disabled until nextPlayerRPC enables it, so each client can press once per
	/// turn. The press is counted on every client through a buffered RPC, which lets the master's
	/// threshold check in Update see it.
	/// </summary>
	public void btnCautionMethod()
	{
		btnCaution.GetComponent<Button>().interactable = false;
		GameObject.FindGameObjectWithTag("SoundEffect").GetComponent<GA_FREE_DemoPlaySound>().PhotonView.RPC ("CautionSound", PhotonTargets.All, new object[0]);
		photonView.RPC ("cautionCounterRpc", PhotonTargets.AllBufferedViaServer, new object[0]);
	}

	[PunRPC]
	public void cautionCounterRpc ()
	{
		numberOfCaution = numberOfCaution + 1;
	}
}
