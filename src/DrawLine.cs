/*
 * Networked drawing on one shared canvas: only the owning client with isDrawer set turns pointer
 * events into Photon RPCs, and every client, the sender included, builds the same strokes from
 * them. A drag appends points to the current LineRenderer, and releasing after a drag opens a new
 * empty line through a buffered RPC carrying a random number that identifies it on all clients.
 * Removal RPCs find lines by that number or by owner id, and the owner keeps its own lines in
 * objects, newest last.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System;

[Serializable]
public class ObjectGame { public GameObject Last; }

public class DrawLine : Photon.MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    /// <summary>
    /// Only the owner adds here; the last entry is the currently open, usually empty, line.
    /// </summary>
    public List<ObjectGame> objects = new List<ObjectGame>();
    public int btnNow = 1;
    public int color = 1;

	public float SizeDraw = .10f;
	public float SizeDraw2 = .10f;

    protected GameObject exitGO;
    [SerializeField]
    private GameObject prefExitGO;

    private List<Vector2> pointsList;
    public LineRenderer line;
	Vector3 mousePos;
	public bool peut= false;
	public GameObject PlayersObj;
	public GameObject Chatbox;
	public GameObject LinesObj;
	public GameObject Scoreboard;
	public GameObject WaitObj;
	public Material[] colorsMat;

    public bool DrawNow = false;

    public bool isDrawer = false;


    public void OnDrag(PointerEventData eventData)
    {
        if (photonView.isMine && isDrawer)
        {
            peut = true;

            mousePos = Camera.main.ScreenToWorldPoint(eventData.position);
            // Points at or below world y -9.8 are dropped and sent to no one.
            if (mousePos.y > -9.8)
            {
                mousePos.z = 0;

                DrawNow = true;

                // Sent to All, so the sender draws through CmdOnDrag too and every client appends
                // points in the same order.
                photonView.RPC("CmdOnDrag", PhotonTargets.All, mousePos);
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (photonView.isMine && isDrawer)
        {
            DrawNow = true;

            photonView.RPC("CmdOnPointer", PhotonTargets.All);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (photonView.isMine && isDrawer)
        {
            DrawNow = false;

            // peut is only set by a drag, so a click without movement opens no new line.
            if (peut == true)
            {
				// The random value becomes the line's shared id, used later to destroy that exact
				// line everywhere.
				photonView.RPC("CPointer", PhotonTargets.AllBufferedViaServer, color, SizeDraw ,SizeDraw2, UnityEngine.Random.Range(0.0f, 9999999.0f));
            }
            peut = false;
        }
    }

    [PunRPC]
    public void CmdOnDrag(Vector3 point)
    {
        // Repeated points are skipped, so holding still adds no vertex.
        if (!pointsList.Contains(point))
        {
            pointsList.Add(point);
            line.SetVertexCount(pointsList.Count);
            line.SetPosition(pointsList.Count-1, pointsList[pointsList.Count - 1]);
        }
    }

    [PunRPC]
    public void CmdOnPointer()
    {
        // The sender set DrawNow true before sending, so only remote copies, where it stays false,
        // clear their current line here.
        if (DrawNow == false)
        {
            {
                line.SetVertexCount(0);
                pointsList.RemoveRange(0, pointsList.Count);
            }
        }
    }





   public void CmdPointer(int col, float size, float size2)
    {

		photonView.RPC("CPointer", PhotonTargets.AllBufferedViaServer, col, size ,size2, UnityEngine.Random.Range(0.0f, 9999999.0f));

    }

    [PunRPC]
    public void CPointer(int col, float size, float size2, float lineNbr)
    {
        // Every client instantiates its own copy and makes it the line that later CmdOnDrag calls
        // extend.
        GameObject exitGO = Instantiate(prefExitGO);
        exitGO.GetComponent<idLine>().lineID = GetComponent<PhotonView>().ownerId;
        exitGO.GetComponent<idLine>().nbrlineID = lineNbr;
        line = exitGO.GetComponent<LineRenderer>();
        // An out-of-range colour index keeps the prefab's material.
        if (col >= 0 && col < colorsMat.Length)
        {
            line.material = colorsMat[col];
        }

        line.SetVertexCount(0);
		line.SetWidth(size,size2);
        line.useWorldSpace = true;


        pointsList = new List<Vector2>();
        if (photonView.isMine)
        {
            ObjectGame obj = new ObjectGame();
             obj.Last = exitGO;
            objects.Add(obj);
        }

        peut = false;
    }
    [PunRPC]
    public void CmdPointerAllObjects(int idplayer, int col, float size, float size2)
    {
        // Destroys every line drawn by the given player on each client, then the owner alone opens
        // a fresh line.
        GameObject[] lines = GameObject.FindGameObjectsWithTag("Line");

        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].GetComponent<idLine>().lineID == idplayer)
            {
                Destroy(lines[i].gameObject);
            }
        }

        if (photonView.isMine)
        {
            DrawNow = false;
            objects.Clear();
            CmdPointer(col, size, size2);
        }

    }





    //The Undo in our game according to the id of the lines
    //We take the last object instantiated and we'll destroy it the last id of it 
    public void CmdChangeColorAndSize()
    {
        // Requires a non-empty objects list; takes the newest entry, normally the open empty line,
        // and destroys it everywhere.
        float NbrID = objects[objects.Count - 1].Last.GetComponent<idLine>().nbrlineID;

        objects.RemoveAt(objects.Count - 1);

        photonView.RPC("CmdChangeColorAndSize2", PhotonTargets.All,NbrID);
      
    }
    [PunRPC]
    public void CmdChangeColorAndSize2(float nbrid)
    {
        GameObject[] lines = GameObject.FindGameObjectsWithTag("Line");

        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].GetComponent<idLine>().nbrlineID == nbrid)
            {
                Destroy(lines[i].gameObject);
            }
        }


        // Only the owner reopens a line, since CmdPointer broadcasts; a call on each client would
        // create one line per client.
        if (photonView.isMine)
           
        {
            CmdPointer(color, SizeDraw,SizeDraw2);
        }

    }










    //Function to delete the pencil if user did a double click on the wrong color and so don'ne any pencil in this color
    public void CmdPointerLasterror()
    {

        // Removes the entry before the last, i.e. the last finished stroke, keeping the current
        // empty line; with no finished stroke there is nothing to remove.
        if (objects.Count < 2) return;
        float NbrID = objects[objects.Count - 2].Last.GetComponent<idLine>().nbrlineID;
        objects.RemoveAt(objects.Count - 2);

        photonView.RPC("CmdPointerLasterror2", PhotonTargets.All, NbrID);

    }
    [PunRPC]
    public void CmdPointerLasterror2(float nbrid)
    {
        // Unlike the removal above, no replacement is opened, because the current empty line is
        // still kept.
        GameObject[] lines = GameObject.FindGameObjectsWithTag("Line");

        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].GetComponent<idLine>().nbrlineID == nbrid)
            {
                Destroy(lines[i].gameObject);
            }
        }





    }













}
