/*
 * Drives one complete scripted game from launch back to the menu, printing what the screens show
 * at each step, and returns exit code 1 when the engine logged any exception. Main chains the Host
 * helpers through sign-in, a purchase, a room that two simulated players fill, and three turns:
 * first the local player draws, then each of the other two. It ends with the final ranking and the
 * menu leaderboards. The static game and word fields are set only once the game scene's
 * GameManager object exists, and EndTurn reads game, so EndTurn must not run before that. Say,
 * Indent and the Print helpers only read state and format it.
 */
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part and plays one whole game. The person signs in with Facebook
/// (name and ID from the command line), the host plays the server and two other players.
/// Usage: dotnet run --project example [first_name] [facebook_id] [--log]
/// </summary>
public static class Program
{
    /// <summary>
    /// Null during sign-in and the menu steps; assigned after both other players' objects are
    /// instantiated.
    /// </summary>
    static GameManager game;
    static RandomWord word;

    public static int Main(string[] args)
    {
        // Removing "--log" first keeps the name and ID positional wherever the flag appears:
        // "--log x 42" still gives first name "x" and ID "42".
        string[] names = args.Where(a => a != "--log").ToArray();
        string firstName = names.Length > 0 ? names[0] : "Işıl";
        string id = names.Length > 1 ? names[1] : "10154321987654321";
        // Host.Reset calls FB.Reset, so the Facebook user is set only after it.
        Host.Reset();
        // Engine output is discarded unless --log is given; exceptions are still collected in
        // Engine.Exceptions and reported at the end.
        if (!args.Contains("--log")) Engine.Log = TextWriter.Null;
        FB.SetUser(firstName, id);

        Say("Launch");
        Engine.LoadScene("Login");
        // One frame is stepped before the frame settings and the overlay are read, so they show
        // the state after the scene's first update.
        Engine.Step();
        Say("frame cap " + Application.targetFrameRate + " fps, runs in background: " + Application.runInBackground + ", sleep timeout " + Screen.sleepTimeout);
        Say("loading overlay shown: " + Host.Script<FBscript>("FacebookManager").bgLoading.activeSelf + " (" + Host.Text(Host.Script<FBscript>("FacebookManager").bgLoadingText1) + ")");
        Engine.Run(2f);
        LanguageManager login = Host.Script<LanguageManager>("LanguageManager");
        Say("login screen (" + PlayerPrefs.GetString("Language") + "): " + login.TxtOnLogin.text + " | " + login.BtnLoginText.text + " | " + login.BtnFbText.text);
        Say("loading overlay shown: " + Host.Script<FBscript>("FacebookManager").bgLoading.activeSelf + "; frame time label: " + GUI.LastLabel);

        Say("Facebook sign-in as " + firstName);
        FBscript fb = Host.Script<FBscript>("FacebookManager");
        // This first attempt runs while FBscript.HasConnection cannot reach the web, and the next
        // line prints what that attempt left. FBlogin2 then completes the sign-in.
        fb.FBlogin();
        Say("  with no connection: overlay shown " + fb.bgLoading.activeSelf + ", signed in " + FB.IsLoggedIn);
        fb.FBlogin2();
        // Gives the sign-in 1.5 simulated seconds before the menu's name label and the stored name
        // and ID are read.
        Engine.Run(1.5f);
        Say("menu: name label '" + Host.Text(Host.Script<SettingsManager>("SettingsManager").txtPlayerName) + "', stored '" + PlayerPrefs.GetString("playerName") + "' ID " + PlayerPrefs.GetString("playerID"));
        PrintMenu();

        Say("Full version purchase");
        // The printed life count is whatever the purchase and the restore together left in
        // PlayerPrefs.
        Host.Script<BuyManager>("BuyManager").buyNoLife();
        Host.Script<IAPManager>("IAPManager").RestorePurchases();
        Say("  lives after the store's answer: " + PlayerPrefs.GetInt("LifeCount"));

        Say("Play");
        Host.Script<Connect>("Play").Join();
        Say("  " + Host.Script<CreatePlayer>("CreatePlayer").txtRemainingPlayer.text);
        // Host.Join publishes the same property set as Connect.Join, so score lookups by player
        // name work for the simulated players too.
        PhotonPlayer ali = Host.Join("Ali", Scenes.Avatars[1]);
        Say("  Ali joins: " + Host.Script<CreatePlayer>("CreatePlayer").txtRemainingPlayer.text);
        PhotonPlayer zeynep = Host.Join("Zeynep", Scenes.Avatars[2]);
        Say("  Zeynep joins: player object " + GameObject.Find("Moi").name + ", Play shown " + Engine.Find("Play").activeSelf + ", game shown " + Engine.Find("afterLoad").activeSelf);
        // The first step lets the room react to the joins before the other players' objects are
        // created; the second lets the game start with all three objects present.
        Engine.Step();
        GameObject aliObject = PhotonServer.Instantiate(ali, "Players");
        GameObject zeynepObject = PhotonServer.Instantiate(zeynep, "Players");
        Engine.Step();
        // Scenes puts GameManager and RandomWord on the same "GameManager" object, so both come
        // from one name.
        game = Host.Script<GameManager>("GameManager");
        word = Host.Script<RandomWord>("GameManager");

        Say("Turn 1: " + PhotonNetwork.player.name + " draws");
        Say("  word '" + Host.Text(word.PlayerRandomWord) + "', mask " + Host.Text(word.PlayerHideWord) + " " + Host.Text(word.hideRandomWordLength) + ", time " + Host.Text(game.txtTimePlayer));
        DrawLinePlayer pen = GameObject.Find("Moi").GetComponent<DrawLinePlayer>();
        // Host.Stroke drags to (x + 20i, y + 10i), so this stroke ends at (780, 440) and the one
        // after the colour change ends at (960, 630).
        Host.Stroke(pen, 700, 400, 5);
        pen.changecolor(2);
        Say("  colour changed: the pen is " + pen.line.material.name);
        Host.Stroke(pen, 900, 600, 4);
        PrintLines();
        // Printing the lines again after this call shows which stroke was removed.
        pen.lasterror();
        Say("  last error removed the last stroke");
        PrintLines();
        word.btnHintClick();
        Say("  hint: " + Host.Text(word.PlayerHideWord) + " (hints " + word.NumberOfHint + ")");
        Engine.Run(10f);
        // Captured before GuessRight, which masks each letter as "* ": a four-letter word is shown
        // as "* * * * ".
        string word1 = word.Word;
        // As the first finder (order 0), the guesser adds 10 - 0 - hints; starting from 0 with one
        // hint used, that gives 9.
        Host.GuessRight(ali, word1, 0);
        Host.Rpc("ChatManager", "SendMessage", "kedi", "Zeynep", Scenes.Avatars[2]);
        // The first Return and step open the chat box so its text can be set; the second Return
        // sends that text to the chat log printed below.
        Engine.PressKey(KeyCode.Return);
        Engine.Step();
        Host.Script<ChatboxEnable>("chatbox").ChatText.text = "nice one";
        Engine.PressKey(KeyCode.Return);
        Engine.Step();
        Say("  time left " + Host.Text(game.txtTimePlayer) + ", sounds " + Sounds());
        Say("  chat log:\n" + Indent(Host.Text(Host.Script<MultiplayerManager>("MultiManager").WinMsg)));
        // Null because the local player drew, so no remote drawer adds points.
        EndTurn(null);

        Say("Turn 2: Ali draws");
        // RemoteTurn waits up to 10 s for this player's turn, sends the drawer's RPCs, then runs 5
        // s.
        Host.RemoteTurn(ali, aliObject, "house");
        Say("  guessers see " + Host.Text(word.hideRandomWord) + " " + Host.Text(word.hideRandomWordLength) + ", drawer " + Host.Text(GameObject.FindGameObjectWithTag("topbarPlayerName")));
        Host.RemoteStroke(aliObject, 3);
        PrintLines();
        Host.Type("");
        Host.Type("sex");
        Host.Type("garden");
        Host.Rpc("ChatManager", "SendMessage", "home", "Zeynep", Scenes.Avatars[2]);
        Say("  an empty guess, a banned word, a wrong guess, and Zeynep's wrong guess:");
        PrintBubbles();
        // Differs from the synced word "house" only in the capital letter.
        Host.Type("House");
        Engine.Step();
        Say("  right guess: win panel " + game.WinScreenPanel.activeSelf + ", score " + PhotonNetwork.player.customProperties[PhotonNetwork.player.name] + ", time left " + Host.Text(game.txtTimeUser));
        PrintBubbles();
        // The remote drawer's points are added once the score panel appears.
        EndTurn(ali);
        Host.Rpc(aliObject, "CmdPointerAllObjects", ali.ID, 1, 0.1f, 0.1f);

        Say("Turn 3: Zeynep draws");
        Host.RemoteTurn(zeynep, zeynepObject, "tree");
        // One vote comes from the local button and one arrives by RPC, and the print compares the
        // count with the room's player count.
        game.btnCautionMethod();
        Host.Rpc("GameManager", "cautionCounterRpc");
        Say("  skip votes " + game.numberOfCaution + " of " + PhotonNetwork.room.playerCount + " players, sounds " + Sounds());
        EndTurn(zeynep);

        // Waits up to 5 s for the end-game flag, then one more second before the rows are read.
        // With three players, some of the six rows stay empty and are skipped.
        Host.RunUntil(() => game.endGameBool, 5f);
        Engine.Run(1f);
        Say("Game over: ranking");
        foreach (GameObject row in game.endGameRank.Where(r => Host.Text(r) != string.Empty)) Say("  " + Host.Text(row));
        PhotonServer.RemovePlayer(zeynep);
        Say("  Zeynep leaves: sounds " + Sounds());

        Say("Back to the menu");
        game.btnEndGameOkay();
        Engine.Run(1.5f);
        PrintMenu();
        Host.Script<BackendManager>("BackendManager").getOldScore();
        Say("  old score " + Host.Script<BackendManager>("BackendManager").oldScore);

        foreach (string e in Engine.Exceptions) Console.WriteLine("EXCEPTION LOGGED: " + e);
        Say(Engine.Exceptions.Count == 0 ? "Done: no exception logged" : "Done: " + Engine.Exceptions.Count + " exception(s) logged");
        // The process exit code: 0 only when no exception was logged.
        return Engine.Exceptions.Count == 0 ? 0 : 1;
    }

    static void Say(string text)
    {
        // Lines that start with two spaces are details printed as they are; any other line is a
        // heading that gets "== ".
        Console.WriteLine((text.StartsWith("  ") ? string.Empty : "== ") + text);
    }

    static string Indent(string text)
    {
        // The trailing newline is trimmed first, so text ending in "\n", as the score list does,
        // gives no blank indented last line: "a : 1\nb : 2\n" becomes two indented lines.
        return string.Join("\n", text.TrimEnd('\n').Split('\n').Select(l => "     " + l));
    }

    static void PrintLines()
    {
        GameObject[] lines = GameObject.FindGameObjectsWithTag("Line");
        // Line objects with no positions are left out, and an empty result prints "none".
        string strokes = string.Join(", ", lines.Select(l => l.GetComponent<LineRenderer>()).Where(l => l.positions.Count > 0)
            .Select(l => l.positions.Count + " points in " + l.material.name + " by player " + l.GetComponent<idLine>().lineID));
        Say("  lines on screen: " + (strokes == string.Empty ? "none" : strokes));
    }

    static void PrintBubbles()
    {
        foreach (GameObject bubble in Host.Script<ChatManager>("ChatManager").ChatBubbleList)
        {
            Say("  bubble: " + Host.Text(bubble.transform.FindChild("Name").gameObject) + ": " + Host.Text(bubble.transform.FindChild("Message").gameObject));
        }
    }

    static string Sounds()
    {
        // Lists every clip the sound object's AudioSource has played so far, in order.
        return string.Join(", ", Engine.Find("SoundEffect").GetComponent<AudioSource>().played.Select(c => c.name));
    }

    /// <summary>Runs to the turn's end; a remote drawer then adds its points and starts the score timer.</summary>
    static void EndTurn(PhotonPlayer remoteDrawer)
    {
        // RunUntil returns false instead of throwing if the score panel never appears within 95 s,
        // and the rest still runs.
        Host.RunUntil(() => game.EndTurnScore.activeSelf, 95f);
        Say("  turn over: the word was '" + game.Word.text + "', " + Host.Text(game.txtTimePlayer));
        // Runs before the 1.5 s wait, so the score text read below already includes the remote
        // drawer's points.
        if (remoteDrawer != null) Host.RemoteDrawerScores(remoteDrawer);
        Engine.Run(1.5f);
        Say("  scores:\n" + Indent(game.EndTurnScore.GetComponentInChildren<Text>().text));
    }

    static void PrintMenu()
    {
        BackendManager backend = Host.Script<BackendManager>("BackendManager");
        // LifeManager sits on the BackendManager object.
        LifeManager lives = Host.Script<LifeManager>("BackendManager");
        Say("  lives " + lives.LifeCount + (lives.TimeRemaining.text == string.Empty ? string.Empty : " (next " + lives.TimeRemaining.text + ")")
            + ", credit bar shown " + (GameObject.FindGameObjectWithTag("CreditBar") != null));
        // The three lists share the same row widgets, so each fetch is printed before the next one
        // overwrites the rows.
        backend.getRankList();
        PrintRanks("all time", backend);
        backend.getMonthlyRankList();
        PrintRanks("monthly", backend);
        backend.getDailyRankList();
        PrintRanks("daily", backend);
    }

    static void PrintRanks(string list, BackendManager backend)
    {
        // Row index 0 prints as "1. name score". Rows with an empty name are skipped, and a row
        // whose image is near-full green gets "(you)".
        string rows = string.Join("; ", Enumerable.Range(0, 50).Where(i => Host.Text(backend.GlobalNameList[i]) != string.Empty)
            .Select(i => (i + 1) + ". " + Host.Text(backend.GlobalNameList[i]) + " " + Host.Text(backend.GlobalScoreList[i])
                + (backend.GlobalRankList[i].GetComponent<Image>().color.g > 0.95f ? " (you)" : string.Empty)));
        Say("  " + list + " leaderboard: " + (rows == string.Empty ? "no scores yet" : rows)
            + (backend.myRankObject.activeSelf ? " | my rank panel: " + Host.Text(backend.myRank) + " " + Host.Text(backend.myRankScore) : string.Empty));
    }
}
