using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// The game itself: matchmaking, turns, drawing, words, guessing, votes, scores,
/// the keyboard chat box and the sounds, as the person playing on this client sees them.
/// </summary>
public class GameTests : TestBase
{
    static GameManager Game { get { return Host.Script<GameManager>("GameManager"); } }
    static RandomWord Words { get { return Host.Script<RandomWord>("GameManager"); } }
    static ChatManager Chat { get { return Host.Script<ChatManager>("ChatManager"); } }

    /// <summary>Menu, Play, two others join: this client created the room and draws turn 1.</summary>
    static PhotonPlayer[] Start()
    {
        Host.ToMenu("Isil");
        return Host.StartGame("Ali", "Zeynep");
    }

    /// <summary>Turn 1 is skipped by the others' votes, then Ali draws the given word and this client guesses.</summary>
    static PhotonPlayer[] ToGuesser(string word)
    {
        PhotonPlayer[] others = Start();
        EndTurn(null);
        Host.RemoteTurn(others[0], Host.ObjectOf(others[0]), word);
        return others;
    }

    /// <summary>Two other players vote to skip (2 of 3); a remote drawer then sends its scores.</summary>
    static void EndTurn(PhotonPlayer remoteDrawer)
    {
        Vote(2);
        Assert.True(Host.RunUntil(() => Game.EndTurnScore.activeSelf, 1f));
        if (remoteDrawer != null) Host.RemoteDrawerScores(remoteDrawer);
        Engine.Run(3.5f);
    }

    static void Vote(int count)
    {
        for (int i = 0; i < count; i++) Host.Rpc("GameManager", "cautionCounterRpc");
    }

    static string Text(GameObject go)
    {
        return go.GetComponentInChildren<Text>().text;
    }

    static string Sounds()
    {
        return string.Join(",", Engine.Find("SoundEffect").GetComponent<AudioSource>().played.Select(c => c.name));
    }

    static string Log()
    {
        return Host.Text(Host.Script<MultiplayerManager>("MultiManager").WinMsg);
    }

    static string[] Bubbles()
    {
        return Chat.ChatBubbleList.Where(b => b).Select(b => Host.Text(b.transform.FindChild("Name").gameObject) + ": "
            + Host.Text(b.transform.FindChild("Message").gameObject)).ToArray();
    }

    static string[] Lines()
    {
        return GameObject.FindGameObjectsWithTag("Line").Select(l => l.GetComponent<LineRenderer>()).Where(l => l.positions.Count > 0)
            .Select(l => l.positions.Count + " " + l.material.name + " " + l.GetComponent<idLine>().lineID).ToArray();
    }

    static string Label()
    {
        return Host.Script<CreatePlayer>("CreatePlayer").txtRemainingPlayer.text;
    }

    // The creator waits for 3 players, then the game shows and the creator draws first.
    [Fact]
    public void MatchmakingStartsGameAtThreePlayers()
    {
        Host.ToMenu("Isil");
        Host.Script<Connect>("Play").Join();
        Assert.Equal("Waiting For : 2 player", Label());
        Host.Join("Ali", Scenes.Avatars[1]);
        Assert.Equal("Waiting For : 1 player", Label());
        Assert.Null(GameObject.Find("Moi"));
        Host.Join("Zeynep", Scenes.Avatars[2]);
        GameObject moi = GameObject.Find("Moi");
        Assert.NotNull(moi);
        Assert.False(Engine.Find("Play").activeSelf);
        Assert.False(Engine.Find("BtnQuit").activeSelf);
        Assert.True(Engine.Find("afterLoad").activeSelf);
        Assert.True(moi.GetComponent<DrawLinePlayer>().isDrawer);
        Engine.Step();
        Assert.Equal("New connection <color=#0000ffff>Isil</color>\n", Log());
    }

    /// <summary>Play joins a room that Isil (master, drawing "kedi") and Ali already hold.</summary>
    static void JoinOthersRoom()
    {
        Host.ToMenu("Isil");
        PhotonServer.OpenRoom("Isil", "Ali");
        Host.Script<Connect>("Play").Join();
        foreach (PhotonPlayer p in PhotonNetwork.playerList.Where(p => !p.isLocal))
        {
            p.SetCustomProperties(new Hashtable() {
                { p.name, "0" }, { "isDrawer", p.ID == 1 ? "true" : "false" }, { "Word", "kedi" }, { "drawerName", p.name }, { "avatarPath", Scenes.Avatars[p.ID] }
            });
        }
        Engine.Step();
    }

    // Joining a room where another player has the same name adds a number; not the master.
    [Fact]
    public void ClashingNameGetsNumber()
    {
        JoinOthersRoom();
        string name = PhotonNetwork.player.name;
        Assert.StartsWith("Isil", name);
        Assert.NotEqual("Isil", name);
        Assert.False(PhotonNetwork.isMasterClient);
        Assert.False(GameObject.Find("Moi").GetComponent<DrawLinePlayer>().isDrawer);
        Assert.Equal("New connection <color=#0000ffff>" + name + "</color>\n", Log());
        Assert.Equal("_ _ _ _ ", Text(Words.hideRandomWord));
    }

    // Picked by the master's nextPlayerRPC, this client draws: its panel, a word, its name, the clock.
    [Fact]
    public void PickedPlayerDraws()
    {
        JoinOthersRoom();
        Host.Rpc("GameManager", "nextPlayerRPC", PhotonNetwork.player.ID);
        Engine.Step();
        Assert.True(Game.PlayerPanel.activeSelf);
        Assert.False(Game.UserPanel.activeSelf);
        Assert.NotEqual("kedi", Words.Word);
        Assert.Equal(Words.Word, Text(Words.PlayerRandomWord));
        Assert.Equal(PhotonNetwork.player.name, Text(GameObject.FindGameObjectWithTag("topbarPlayerName")));
        Assert.Equal("90", Text(Game.txtTimePlayer));
    }

    // The only other player leaves before the game: the search starts again.
    [Fact]
    public void LeaverBeforeGameRestartsSearchWhenAlone()
    {
        Host.ToMenu("Isil");
        Host.Script<Connect>("Play").Join();
        PhotonPlayer ali = Host.Join("Ali", Scenes.Avatars[1]);
        Assert.Equal("Waiting For : 1 player", Label());
        PhotonServer.RemovePlayer(ali);
        Assert.Equal("Waiting For : 2 player", Label());
        Assert.Equal(1, PhotonNetwork.room.playerCount);
        Assert.True(PhotonNetwork.isMasterClient);
    }

    // A 91 s turn counts down, ends with the word and the scores, then the next player draws.
    [Fact]
    public void TurnEndsShowsWordAndScoresThenNextDraws()
    {
        PhotonPlayer[] others = Start();
        Assert.Equal("90", Text(Game.txtTimePlayer));
        Assert.True(Host.RunUntil(() => Game.EndTurnScore.activeSelf, 95f));
        Assert.Equal(Words.Word, Game.Word.text);
        Engine.Run(3.5f);
        Assert.Equal("Isil : 0\nAli : 0\nZeynep : 0\n", Text(Game.EndTurnScore));
        Assert.False(Game.PlayerPanel.activeSelf);
        Assert.True(Game.UserPanel.activeSelf);
        Assert.Equal(others[0].ID, Game.currentPlayerID);
    }

    // The room closes and the clock ticks in the last 15 s; pass locked in the last 5 s.
    [Theory]
    [InlineData(30f, false, true)]
    [InlineData(80f, true, true)]
    [InlineData(88f, true, false)]
    public void TurnEndClosesRoomAndLocksPass(float seconds, bool closing, bool canPass)
    {
        Start();
        Engine.Run(seconds);
        Assert.Equal(!closing, PhotonNetwork.room.open);
        Assert.Equal(closing, Game.TicTacObject.activeSelf);
        Assert.Equal(canPass, Game.btnPass.GetComponent<Button>().interactable);
    }

    // Over 800 ms ping the lag warning shows, and lasting 5 s it leaves to the menu.
    [Theory]
    [InlineData(800, false)]
    [InlineData(801, true)]
    public void LagWarningOver800Ping(int ping, bool lag)
    {
        Start();
        PhotonServer.Ping = ping;
        Engine.Step();
        Assert.Equal(lag, Game.pnlLagWarning.activeSelf);
        Engine.Run(5.5f);
        Assert.Equal(!lag, PhotonNetwork.inRoom);
        Assert.Equal(lag, Engine.Find("Play").activeSelf);
    }

    // All guessers found, the turn ends; the drawer gains 10 - i - hints per guesser.
    [Fact]
    public void DrawerScoresPerGuesserWithHints()
    {
        PhotonPlayer[] others = Start();
        Words.btnHintClick();
        string word = Words.Word;
        Host.GuessRight(others[1], word, 0);
        Host.GuessRight(others[0], word, 1);
        Assert.Contains("Zeynep: " + string.Concat(word.Select(c => "* ")) + "\n", Log());
        Assert.True(Host.RunUntil(() => Game.EndTurnScore.activeSelf, 2f));
        Engine.Run(1.5f);
        Assert.Equal("Isil : 17\nZeynep : 9\nAli : 8\n", Text(Game.EndTurnScore));
    }

    // A drawer who leaves passes the turn to the next player, or ends the game when last.
    [Theory]
    [InlineData(0, "house")]
    [InlineData(1, "tree")]
    public void DrawerLeavingPassesTurnOrEndsGame(int leaver, string word)
    {
        PhotonPlayer[] others = ToGuesser("house");
        if (leaver == 1)
        {
            EndTurn(others[0]);
            Host.RemoteTurn(others[1], Host.ObjectOf(others[1]), "tree");
        }
        PhotonServer.RemovePlayer(others[leaver]);
        Engine.Run(2.5f);
        Assert.True(Game.EndTurnScore.activeSelf);
        Assert.Equal(word, Game.Word.text);
        Engine.Run(4f);
        Assert.Equal(leaver == 0, PhotonNetwork.inRoom);
        Assert.Equal(leaver == 1, Engine.Find("Play").activeSelf);
        if (leaver == 0) Assert.Equal(others[1].ID, Game.currentPlayerID);
    }

    // When everyone has drawn the end panel shows the final ranking, highest first; OK leaves.
    // A hint counts only in its own turn.
    [Fact]
    public void GameEndShowsRanking()
    {
        PhotonPlayer[] others = Start();
        Words.btnHintClick();
        Host.GuessRight(others[1], Words.Word, 0);
        EndTurn(null);
        Host.RemoteTurn(others[0], Host.ObjectOf(others[0]), "house");
        Host.Type("house");
        EndTurn(others[0]);
        Host.RemoteTurn(others[1], Host.ObjectOf(others[1]), "tree");
        EndTurn(others[1]);
        Assert.True(Host.RunUntil(() => Game.endGameBool, 3f));
        Engine.Run(1f);
        Assert.True(Game.endGamePanel.activeSelf);
        Assert.Equal(new[] { "1. Isil 19", "2. Ali 10", "3. Zeynep 9", "", "", "" }, Game.endGameRank.Select(Host.Text));
        Game.btnEndGameOkay();
        Engine.Step();
        Assert.True(Engine.Find("Play").activeSelf);
        Assert.False(PhotonNetwork.inRoom);
    }

    // endGame goes to the master, which alone ends the game for all; another client's
    // call ends nothing by itself.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EndGameGoesThroughTheMaster(bool master)
    {
        if (master) Start();
        else JoinOthersRoom();
        Game.endGame();
        Engine.Run(2f);
        Assert.Equal(master, Game.EndTurnScore.activeSelf);
        Assert.Equal(master, Game.endGameBool);
    }

    // Strokes become lines, colour changes the pen, last error undoes, the bin clears own
    // lines (and last error then has nothing to undo).
    [Fact]
    public void DrawingStrokesColourUndoAndBin()
    {
        PhotonPlayer[] others = Start();
        DrawLinePlayer pen = GameObject.Find("Moi").GetComponent<DrawLinePlayer>();
        Host.Stroke(pen, 700, 400, 5);
        pen.changecolor(2);
        Host.Stroke(pen, 900, 600, 4);
        GameObject ali = Host.ObjectOf(others[0]);
        Host.Rpc(ali, "CPointer", 1, 0.1f, 0.1f, 7f);
        Host.RemoteStroke(ali, 3);
        Assert.Equal(new[] { "5 black 1", "4 red 1", "3 black 2" }, Lines());
        pen.lasterror();
        Assert.Equal(new[] { "5 black 1", "3 black 2" }, Lines());
        Host.Script<SendBin>("Bin").Envoi();
        pen.lasterror();
        Assert.Equal(new[] { "3 black 2" }, Lines());
    }

    // The drawer sees the word and its blanks; a hint reveals one letter.
    [Fact]
    public void DrawerSeesWordAndHintRevealsLetter()
    {
        Start();
        string word = Words.Word;
        Assert.Equal(word, Text(Words.PlayerRandomWord));
        Assert.Equal(string.Concat(word.Select(c => "_ ")), Text(Words.PlayerHideWord));
        Assert.Equal("(" + word.Length + ")", Text(Words.hideRandomWordLength));
        Words.btnHintClick();
        string mask = Text(Words.PlayerHideWord);
        Assert.Equal(word.Length - 1, mask.Count(c => c == '_'));
        Assert.Contains(mask.Replace("_ ", ""), word);
        Assert.Equal(1, Words.NumberOfHint);
    }

    // 1 hint up to 4 letters, 2 for 5-6, 3 for 7 or more.
    [Theory]
    [InlineData(4, 1)]
    [InlineData(6, 2)]
    [InlineData(7, 3)]
    public void HintLimitByWordLength(int length, int hints)
    {
        Start();
        for (int i = 0; i < 500 && (Words.Word.Length != length || Words.Word.Contains(' ')); i++) Words.GetRandomWord();
        Assert.Equal(length, Words.Word.Length);
        int clicks = 0;
        while (Words.HintButton.GetComponent<Button>().interactable && clicks < 9)
        {
            Words.btnHintClick();
            clicks++;
        }
        Assert.Equal(hints, clicks);
        Assert.Equal(length - hints, Text(Words.PlayerHideWord).Count(c => c == '_'));
    }

    // A right guess (no case, Turkish letters) scores, shows the win panel, plays the sound,
    // shortens the turn to 15 s and is sent masked; guessers see the mask and others' bubbles
    // (and cannot draw).
    [Fact]
    public void RightGuessScoresAndIsMasked()
    {
        ToGuesser("ağaç");
        Assert.Equal("_ _ _ _ ", Text(Words.hideRandomWord));
        Host.Rpc("GameManager", "btnHintClickRPC", "_ ğ_ _ ");
        Assert.Equal("_ ğ_ _ ", Text(Words.hideRandomWord));
        Host.Rpc("ChatManager", "SendMessage", "agaclar", "Zeynep", Scenes.Avatars[2]);
        Host.Stroke(GameObject.Find("Moi").GetComponent<DrawLinePlayer>(), 700, 400, 5);
        Assert.Empty(Lines());
        Host.Type("AGAC");
        Engine.Step();
        Assert.True(Game.WinScreenPanel.activeSelf);
        Assert.Equal("9", PhotonNetwork.player.customProperties["Isil"]);
        Assert.Equal("winSound", Sounds());
        Assert.Equal("15", Text(Game.txtTimeUser));
        Assert.Equal(new[] { "Zeynep: agaclar", "Isil: * * * * " }, Bubbles());
    }

    // A banned word is sent as "* * *", a wrong one as typed, an empty one not at all.
    [Theory]
    [InlineData("sex", "Isil: * * *")]
    [InlineData("kedi", "Isil: kedi")]
    [InlineData("", null)]
    public void WrongBannedOrEmptyGuess(string typed, string bubble)
    {
        ToGuesser("house");
        Host.Type(typed);
        Assert.Equal(bubble == null ? new string[0] : new[] { bubble }, Bubbles());
        Assert.False(Game.WinScreenPanel.activeSelf);
        Assert.Equal("0", PhotonNetwork.player.customProperties["Isil"]);
    }

    // One vote per player per turn with the caution sound; the button comes back next turn.
    [Fact]
    public void SkipVoteOncePerTurn()
    {
        PhotonPlayer[] others = ToGuesser("house");
        Game.btnCautionMethod();
        Engine.Step();
        Assert.False(Game.btnCaution.GetComponent<Button>().interactable);
        Assert.Equal("cautionSound", Sounds());
        Assert.False(Game.EndTurnScore.activeSelf);
        Vote(1);
        Engine.Step();
        Assert.True(Game.EndTurnScore.activeSelf);
        Host.RemoteDrawerScores(others[0]);
        Engine.Run(3.5f);
        Assert.True(Game.btnCaution.GetComponent<Button>().interactable);
    }

    // The master skips the turn at 1 of 2, 2 of 3, 3 of 4 or 5, 4 of 6 votes.
    [Theory]
    [InlineData(2, 1)]
    [InlineData(3, 2)]
    [InlineData(4, 3)]
    [InlineData(5, 3)]
    [InlineData(6, 4)]
    public void SkipVoteThresholdByRoomSize(int players, int votes)
    {
        Host.ToMenu("Isil");
        Host.Script<Connect>("Play").Join();
        PhotonPlayer[] others = Enumerable.Range(1, System.Math.Max(players, 3) - 1)
            .Select(i => Host.Join("P" + i, Scenes.Avatars[i])).ToArray();
        Engine.Step();
        if (players == 2) PhotonServer.RemovePlayer(others[1]);
        Vote(votes - 1);
        Engine.Step();
        Assert.False(Game.EndTurnScore.activeSelf);
        Vote(1);
        Engine.Step();
        Assert.True(Game.EndTurnScore.activeSelf);
    }

    // Return opens the chat box, Return again posts the text to the log and closes it.
    [Fact]
    public void ReturnKeyChatBoxPostsToLog()
    {
        Start();
        ChatboxEnable box = Host.Script<ChatboxEnable>("chatbox");
        Engine.PressKey(KeyCode.Return);
        Engine.Step();
        Assert.True(box.ChatText.gameObject.activeSelf);
        box.ChatText.text = "nice one";
        Engine.PressKey(KeyCode.Return);
        Engine.Step();
        Assert.False(box.ChatText.gameObject.activeSelf);
        Assert.EndsWith("\nIsil: nice one\n", Log());
    }

    // A right guess, a skip vote and a leaver each play their clip.
    [Fact]
    public void SoundsForWinVoteAndLeaver()
    {
        PhotonPlayer[] others = Start();
        Host.GuessRight(others[0], Words.Word, 0);
        Game.btnCautionMethod();
        PhotonServer.RemovePlayer(others[1]);
        Assert.Equal("winSound,cautionSound,outSound", Sounds());
    }
}
