/*
 * Runs in-game chat over Photon. The on-screen keyboard's OK callback normalizes each typed word,
 * compares it with the current secret word and a banned-word list, and broadcasts the message,
 * masked where needed, to every client. A correct guess scores the player, raises the winner count
 * on all clients and opens the win panel; when the drawer's client sees that every other player
 * has guessed, it ends the turn. On guessers' clients incoming messages become animated bubbles,
 * at most three on screen, while the drawer's client forwards them as text to MultiplayerManager.
 * Bubble animations are coroutines started by name and cancelled with StopAllCoroutines whenever a
 * new bubble arrives.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System;
using UnityEngine.UI;
using System.Collections.Generic;


public class ChatManager : Photon.MonoBehaviour
{


    public SimpleKeyboard keyboard;

    public GameObject ChatBubble;
    public GameObject GameManager;
    /// <summary>
    /// On-screen bubbles, oldest first; addChatBubbleToList keeps at most three here by dropping
    /// the oldest.
    /// </summary>
    public List<GameObject> ChatBubbleList = new List<GameObject>();
    protected PhotonView PhotonView;
    public string Message;
    protected Transform Main;
    public List<string> bannedWords = new List<string>();
    /// <summary>
    /// Raised on every client once per correct guess and compared with the room size minus the
    /// drawer.
    /// </summary>
    public int NumberOfWinners = 0;
    public GameObject facebookManager;
    public GameObject WinScreenPanel;
    public string PlayerName;
    public string ProfilPhoto;
    public int NumberOfHint;
    public GameObject btnCaution;

    void Start()
    {

        // Bubbles are parented under this canvas, so an object with this exact name must exist
        // when the scene starts.
        Main = GameObject.Find("Game_Canvas").transform;


        PhotonView = GetComponent<PhotonView>();

        keyboard.SetKeys(SimpleKeyboard.qwertyCompact, 10);
        keyboard.SetText("");
        keyboard.ShowSpaceBar(true);
        keyboard.gameObject.SetActive(true);

        setBannedWords();
    }

    void Update()
    {
        // Assigning in Update replaces the handler every frame, so exactly one handler is attached
        // at any time.
        keyboard.OKcallback = delegate (string output)
        {
            // Blank or whitespace-only input is dropped and nothing is sent.
            if (output.Trim() == string.Empty)
            {
                return;
            }
            Debug.Log(output);

            bool isTrueAnswer = false;
            String word = GameManager.GetComponentInChildren<RandomWord>().Word;
            Debug.Log(word);
            // The secret word is lowercased, trimmed and has Turkish letters folded to plain
            // ASCII, so a guess typed without those letters still matches; for example, "Kuş"
            // becomes "kus".
            word = word.ToLower().TrimEnd().TrimStart();
            word = word.Replace('ç', 'c');
            word = word.Replace('ö', 'o');
            word = word.Replace('ş', 's');
            word = word.Replace('ğ', 'g');
            word = word.Replace('ü', 'u');
            word = word.Replace('ı', 'i');
            word = word.Replace('İ', 'i');
            Debug.Log(word);


            // Splits on single spaces and tests each part, so the word counts anywhere in the
            // sentence; consecutive spaces give empty parts, which are still checked.
            List<string> parts = output.Split(' ').ToList<string>();
            foreach (string part in parts)
            {
                Debug.Log(part);
                string tempPart = part.ToLower().TrimEnd().TrimStart();
                tempPart = tempPart.Replace('ç', 'c');
                tempPart = tempPart.Replace('ö', 'o');
                tempPart = tempPart.Replace('ş', 's');
                tempPart = tempPart.Replace('ğ', 'g');
                tempPart = tempPart.Replace('ü', 'u');
                tempPart = tempPart.Replace('ı', 'i');
                tempPart = tempPart.Replace('İ', 'i');


                Debug.Log(tempPart + "     " + word);
                // The isTrueAnswer check scores only once per message, even if the word appears
                // several times in it.
                if (word.Equals(tempPart) && !isTrueAnswer)
                {

                    // The hint count and the local winner count taken before this guess are handed
                    // to ScoreManager, so the score can depend on how many players guessed first.
                    NumberOfHint = GameObject.FindGameObjectWithTag("GameManager").GetComponent<RandomWord>().NumberOfHint;
                    isTrueAnswer = true;
                    GameManager.GetComponentInChildren<ScoreManager>().SetScore(NumberOfWinners, NumberOfHint);

                    WinPlayerCounter();


                    GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().setWinGameTime();



                    // The win sound is played on all clients only if an object tagged SoundEffect
                    // exists.
                    if (GameObject.FindGameObjectWithTag("SoundEffect"))
                    {
                        GameObject.FindGameObjectWithTag("SoundEffect").GetComponent<GA_FREE_DemoPlaySound>().PhotonView.RPC("PlayerWinSound", PhotonTargets.All);
                    }

                    Debug.Log("bildiniz ::ASDASDASDasdS");
                    btnCaution.GetComponent<Button>().interactable = false;
                    WinScreenPanel.SetActive(true);




                }

                // If any part matches a banned entry, the whole message is replaced with "* * *".
                foreach (string bannedWord in bannedWords)
                {

                    if (bannedWord.Equals(tempPart))
                    {
                        output = "* * *";
                        Debug.Log("eslesti");
                    }
                }

            }


            PlayerName = PlayerPrefs.GetString("playerName");
            // A correct guess never reveals the word: the message becomes one "* " per letter of
            // the normalized word, so "kedi" is sent as "* * * * ".
            if (isTrueAnswer)
            {
                output = string.Empty;
                for (int i = 0; i < word.Length; i++)
                {
                    output += "* ";
                }
            }

            ProfilPhoto = PlayerPrefs.GetString("AvatarName");

            // Sent to all clients, the sender included, with the name and avatar tag read from
            // PlayerPrefs.
            PhotonView.RPC("SendMessage", PhotonTargets.All, output, PlayerName, ProfilPhoto);
            keyboard.SetText(string.Empty);
        };

    }

    [PunRPC]
    void SendMessage(string output, string playername, string avatarPath)
    {
        // Message is stored because CreateChatPrefab sizes the bubble from it rather than from its
        // own argument.
        Message = output;
        Debug.Log(output);
        CreateChatPrefab(output, playername, avatarPath);
    }

    void CreateChatPrefab(string chatMessage, string _playerName, string avatarPath)
    {
        // Guessers get a visual bubble, while the drawer's client passes the line to
        // MultiplayerManager as a buffered RPC so that clients joining later receive it too.
        if (GameObject.Find("Moi").GetComponent<DrawLinePlayer>().isDrawer == false)
        {
            GameObject obj = Instantiate(ChatBubble);
            obj.transform.FindChild("Name").GetComponent<Text>().text = _playerName;
            obj.transform.parent = Main.gameObject.transform;
            // The bubble is created off to the left at x = -1062; the six 92-unit slide steps in
            // the animations bring it to the -510 column used by every slot.
            obj.GetComponent<RectTransform>().localPosition = new Vector3(-1062, -270, 90);
            obj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            obj.transform.FindChild("Message").GetComponent<Text>().text = chatMessage;

            RectTransform textRect = (RectTransform)obj.transform.FindChild("Chat_Bubble");
            Debug.Log("rectt ......................    " + textRect.rect.width);
            // Width grows by 17 units per character on top of a 180 base; a 10-character message
            // gives 180 + 170 = 350.
            textRect.sizeDelta = new Vector2(180 + (Message.Length * 17), 83);


            // The avatar name is used as a tag, and the sprite is copied from the object carrying
            // that tag, so the tag has to exist on every client.
            obj.transform.FindChild("ProfileContainer").FindChild("Profile").FindChild("ProfilePhoto_Mask").FindChild("ProfilePhoto").GetComponent<Image>().sprite = GameObject.FindGameObjectWithTag(avatarPath).GetComponent<Image>().sprite;

            addChatBubbleToList(obj);
        }
        else
        {
            GameObject.Find("MultiManager").GetComponent<MultiplayerManager>().photonView.RPC("MsgSend", PhotonTargets.AllBuffered, _playerName + ": " + chatMessage);
        }

    }

    void addChatBubbleToList(GameObject chatBubble)
    {
        Debug.Log(ChatBubbleList.Count);
        // With zero, one or two bubbles, the new one is appended and the matching slot animation
        // is played. With three, the oldest is destroyed, the other two move down one index and
        // the new bubble takes index 2.
        if (ChatBubbleList.Count == 0)
        {

            ChatBubbleList.Add(chatBubble);

            // StopAllCoroutines cancels every coroutine on this component, including an animation
            // still moving an older bubble, before the new layout snaps the bubbles into place.
            StopAllCoroutines();
            StartCoroutine("chatbubblePosFirst");
        }
        else if (ChatBubbleList.Count == 1)
        {
            ChatBubbleList.Add(chatBubble);

            StopAllCoroutines();
            StartCoroutine("chatbubblePosSecond");
            Debug.Log("chat liste eklendi");
        }
        else if (ChatBubbleList.Count == 2)
        {
            ChatBubbleList.Add(chatBubble);
            StopAllCoroutines();
            StartCoroutine("chatbubblePosThird");
            Debug.Log("chat liste eklendi");
        }
        else if (ChatBubbleList.Count == 3)
        {

            Destroy(ChatBubbleList[0]);
            for (int i = 1; i < ChatBubbleList.Count; i++)
            {
                ChatBubbleList[i - 1] = ChatBubbleList[i];
            }
            ChatBubbleList[2] = chatBubble;
            StopAllCoroutines();
            StartCoroutine("chatbubblePosThird");
        }
        else
        {
            Debug.Log("else calisti");
            ChatBubbleList.Add(chatBubble);
            Debug.Log("chat liste eklendi");
        }
        Debug.Log(ChatBubbleList.Count);
    }


    IEnumerator deleteBubble()
    {
        Debug.Log("delete calisti");
        Debug.Log("sildi :" + ChatBubbleList[ChatBubbleList.Count - 1] + "     " + ChatBubbleList.Count);
        yield return new WaitForSeconds(2);
        Destroy(ChatBubbleList[ChatBubbleList.Count - 1]);
        Debug.Log("sildi :" + ChatBubbleList[ChatBubbleList.Count - 1] + "     " + ChatBubbleList.Count);
    }


    /// <summary>
    /// Each of six steps moves the bubble 92 units right (552 in total) and raises its alpha by 40,
    /// starting at 15. The six steps show 15, 55, 95, 135, 175 and 215, and the final line sets
    /// 255. The tiny wait only yields, so in practice each step lasts about one frame.
    /// </summary>
    IEnumerator chatbubblePosFirst()
    {
        Debug.Log("chatbubblePosFirst");
        byte opacity = 15;
        for (int i = 0; i < 6; i++)
        {
            ChatBubbleList[0].gameObject.transform.localPosition = new Vector3(ChatBubbleList[0].gameObject.transform.localPosition.x + 92, ChatBubbleList[0].gameObject.transform.localPosition.y);
            ChatBubbleList[0].GetComponentInChildren<Image>().color = new Color32(255, 255, 255, (opacity));
            for (int j = 0; j < 40; j++)
            {
                opacity += 1;
            }
            yield return new WaitForSeconds(0.0005f);
        }
        ChatBubbleList[0].GetComponentInChildren<Image>().color = new Color32(255, 255, 255, 255);

    }

    IEnumerator chatbubblePosSecond()
    {
        Debug.Log("chatbubblePosSecond");
        StopCoroutine("chatbubblePosFirst");
        // The first bubble is snapped to the bottom slot (-510, -270) and lifted five times by 23,
        // ending at y = -155, before the second bubble slides in.
        ChatBubbleList[0].gameObject.transform.localPosition = new Vector3(-510, -270);

        for (int i = 0; i < 5; i++)
        {
            ChatBubbleList[0].gameObject.transform.localPosition = new Vector3(ChatBubbleList[0].gameObject.transform.localPosition.x, ChatBubbleList[0].gameObject.transform.localPosition.y + 23);
            yield return new WaitForSeconds(0.005f);
        }




        StartCoroutine("chatbubblePosSecond2");

    }

    IEnumerator chatbubblePosSecond2()
    {
        Debug.Log("chatbubblePosSecond2");
        byte opacity = 15;
        for (int i = 0; i < 6; i++)
        {
            ChatBubbleList[1].gameObject.transform.localPosition = new Vector3(ChatBubbleList[1].gameObject.transform.localPosition.x + 92, ChatBubbleList[1].gameObject.transform.localPosition.y);
            ChatBubbleList[1].GetComponentInChildren<Image>().color = new Color32(255, 255, 255, (opacity));
            for (int j = 0; j < 40; j++)
            {
                opacity += 1;
            }
            yield return new WaitForSeconds(0.0005f);
        }
        ChatBubbleList[1].GetComponentInChildren<Image>().color = new Color32(255, 255, 255, 255);

    }

    IEnumerator chatbubblePosThird()
    {
        Debug.Log("chatbubblePosThird");
        StopCoroutine("chatbubblePosFirst");
        StopCoroutine("chatbubblePosSecond");
        StopCoroutine("chatbubblePosSecond2");
        // The two older bubbles are snapped to -155 and -270 and both lifted 115 units together,
        // ending at -40 and -155. chatbubblePosThird3 then slides the newest bubble into the
        // bottom slot at -270.
        ChatBubbleList[0].gameObject.transform.localPosition = new Vector3(-510, -155);
        ChatBubbleList[1].gameObject.transform.localPosition = new Vector3(-510, -270);
        StartCoroutine("chatbubblePosThird2");
        for (int i = 0; i < 5; i++)
        {
            ChatBubbleList[0].gameObject.transform.localPosition = new Vector3(ChatBubbleList[0].gameObject.transform.localPosition.x, ChatBubbleList[0].gameObject.transform.localPosition.y + 23);
            yield return new WaitForSeconds(0.005f);
        }
        StartCoroutine("chatbubblePosThird3");

    }

    IEnumerator chatbubblePosThird2()
    {
        Debug.Log("chatbubblePosThird2");

        for (int i = 0; i < 5; i++)
        {
            ChatBubbleList[1].gameObject.transform.localPosition = new Vector3(ChatBubbleList[1].gameObject.transform.localPosition.x, ChatBubbleList[1].gameObject.transform.localPosition.y + 23);
            yield return new WaitForSeconds(0.005f);
        }


    }

    IEnumerator chatbubblePosThird3()
    {
        Debug.Log("chatbubblePosThird3");
        byte opacity = 15;
        for (int i = 0; i < 6; i++)
        {
            ChatBubbleList[2].gameObject.transform.localPosition = new Vector3(ChatBubbleList[2].gameObject.transform.localPosition.x + 92, ChatBubbleList[2].gameObject.transform.localPosition.y);
            ChatBubbleList[2].GetComponentInChildren<Image>().color = new Color32(255, 255, 255, (opacity));
            for (int j = 0; j < 40; j++)
            {
                opacity += 1;
            }
            yield return new WaitForSeconds(0.0005f);
        }
        ChatBubbleList[2].GetComponentInChildren<Image>().color = new Color32(255, 255, 255, 255);
    }

    /// <summary>
    /// Places the first two bubbles at the slots where chatbubblePosThird leaves them.
    /// </summary>
    void rePositionChatBubble()
    {
        ChatBubbleList[0].gameObject.transform.localPosition = new Vector3(-510, -40);
        ChatBubbleList[1].gameObject.transform.localPosition = new Vector3(-510, -155);
    }



    void WinPlayerCounter()
    {
        photonView.RPC("WinPlayerCounterRPC", PhotonTargets.All);
    }


    [PunRPC]
    void WinPlayerCounterRPC()
    {

        // Every client counts the win, but only the drawer's client acts on the total.
        NumberOfWinners++;
        checkNumberOfWinners();


    }

    public void checkNumberOfWinners()
    {
        if (GameObject.Find("Moi").GetComponent<DrawLinePlayer>().isDrawer)
        {

            // The drawer is not a guesser, so in a room of four the turn ends once three players
            // have guessed.
            if (NumberOfWinners == PhotonNetwork.room.playerCount - 1)
            {
                StartCoroutine("allFindWord");
            }
        }

    }

    IEnumerator allFindWord()
    {
        // A one-second pause before ending the turn early with argument 1.
        yield return new WaitForSeconds(1);
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().OnTurnTimeEnds(1);
    }

    public void removeChatBubblePrefabs()
    {
        // Buffered via the server, so every client, including ones that join later, clears its
        // bubbles in the server's order.
        PhotonView.RPC("removeChatBubblePrefabsRPC", PhotonTargets.AllBufferedViaServer);

    }

    [PunRPC]
    void removeChatBubblePrefabsRPC()
    {
        // Running animations are stopped before their bubbles are destroyed, and the list is
        // emptied so the next bubble starts again at the first slot.
        StopAllCoroutines();
        foreach (GameObject chatBubble in ChatBubbleList)
        {
            Destroy(chatBubble);
        }
        ChatBubbleList.Clear();



    }

    /// <summary>
    /// Entries are compared with word parts that have already been lowercased and folded to ASCII,
    /// so each entry has to be written in that form to match.
    /// </summary>
    void setBannedWords()
    {
        bannedWords.Add("sik");
        bannedWords.Add("sikis");
        bannedWords.Add("sokus");
        bannedWords.Add("domal");
        bannedWords.Add("sikme");
        bannedWords.Add("anal");
        bannedWords.Add("yarak");
        bannedWords.Add("yarakk");
        bannedWords.Add("yarrakk");
        bannedWords.Add("yarrak");
        bannedWords.Add("sex");
        bannedWords.Add("penis");
        bannedWords.Add("am");
        bannedWords.Add("amcik");
        bannedWords.Add("sikiyim");
        bannedWords.Add("gotunu");
        bannedWords.Add("got");
        bannedWords.Add("sikk");
        bannedWords.Add("sikkk");
        bannedWords.Add("fuck");
        bannedWords.Add("orospu");
        bannedWords.Add("sperm");
        bannedWords.Add("sevismek");
        bannedWords.Add("seviselim");
        bannedWords.Add("seviselimmi");
        bannedWords.Add("fahise");
        bannedWords.Add("gay");
        bannedWords.Add("sikerim");
        bannedWords.Add("orgazm");
        bannedWords.Add("masturbasyon");
        bannedWords.Add("pic");
        bannedWords.Add("picc");
        bannedWords.Add("amm");
        bannedWords.Add("orspu");
        bannedWords.Add("oc");
        bannedWords.Add("anan");
        bannedWords.Add("ananı");

    }
}
