/*
 * DrawLinePlayer is the networked drawing player. Start finds the scene objects it needs and
 * parents itself under "Players". Only the copy whose Photon view is local sets up its pointer,
 * registers itself with MultiplayerManager, names the Photon player and broadcasts a join message.
 * Every other copy disables itself, so Update runs only for the local player. Color, size and undo
 * changes are accepted only while the player is the drawer and not in the middle of a stroke.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DrawLinePlayer : DrawLine
{
    public bool actualRB;
    [SerializeField]
    public string pseudo;
    public bool chatOpen;

    void Start()
    {
        Scoreboard = GameObject.Find("MultiManager");
		LinesObj = GameObject.Find("Lines");
		PlayersObj = GameObject.Find("Players");
		WaitObj = GameObject.Find("WaitText");
        // Parenting needs PlayersObj; if no object named "Players" exists, GameObject.Find returns
        // null and this line throws.
        this.transform.SetParent(PlayersObj.transform);

        if (this.photonView.isMine)
        {
			CmdPointer(color, SizeDraw, SizeDraw2);
			Scoreboard.GetComponent<MultiplayerManager>().moi = this.gameObject;
			PhotonNetwork.player.name = pseudo;
			Scoreboard.GetComponent<MultiplayerManager>().photonView.RPC("MsgSend", PhotonTargets.AllBuffered, "New connection <color=#0000ffff>"+PlayerPrefs.GetString("playerName")+"</color>");
        }
        else
        {
            // A disabled MonoBehaviour gets no Update calls, so only the owning client's keyboard
            // can toggle the chat.
            this.enabled = false;
        }
    }


    void Update()
    {
		// The chatbox is looked up by tag on every frame rather than cached.
		Chatbox = GameObject.FindGameObjectWithTag ("chatbox");
		//Touche entrer
		if (Input.GetKeyDown(KeyCode.Return) && chatOpen == false) {
			chatOpen = true;
			Chatbox.GetComponent<BoxCollider>().enabled = true;
			Chatbox.GetComponent<ChatboxEnable>().EnabledText();
		}
		else if (Input.GetKeyDown(KeyCode.Return) && chatOpen==true) {
			chatOpen = false;
			Chatbox.GetComponent<BoxCollider>().enabled = false;
			Chatbox.GetComponent<ChatboxEnable>().DisabledText(pseudo);
		}
    }


    public void changecolor(int col)
    {
		// The guard applies when the drawer is not drawing: if isDrawer is false or DrawNow is
		// true, the color is left unchanged and nothing is sent.
		if (DrawNow == false && isDrawer == true ) {
			color = col;
			CmdChangeColorAndSize ();
		}
    }

    public void changesize(int nbrBtn, float size, float size2)
    {
		if (DrawNow == false && isDrawer == true) {
			btnNow = nbrBtn;
			SizeDraw = size;
			SizeDraw2 = size2;
			CmdChangeColorAndSize ();
		}
    }


    public void lasterror()
    {
		if (DrawNow == false && isDrawer == true ) {
			CmdPointerLasterror ();
		}
    }

    public void bin(int playerid)
    {
		// AllBufferedViaServer routes the call through the server and buffers it, so players who
		// join later also replay it, with this player's current color and sizes.
		photonView.RPC ("CmdPointerAllObjects", PhotonTargets.AllBufferedViaServer, playerid, color, SizeDraw, SizeDraw2);
    }

    /// <summary>
    /// Return a list for the size of the lines
    /// </summary>
    /// <returns></returns>
    public List<float> getSize()
    {
        // The list order is fixed: index 0 holds btnNow converted to float, index 1 holds SizeDraw
        // and index 2 holds SizeDraw2.
        List<float> sizeList = new List<float>();
        sizeList.Add(btnNow);
        sizeList.Add(SizeDraw);
        sizeList.Add(SizeDraw2);
        return sizeList;
    }
}
