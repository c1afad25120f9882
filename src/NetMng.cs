/*
 * Runs a three-player lobby and match over Photon. Every client joins one shared room, and inside
 * it a client can host a named server that others join by name. Every RPC goes to RpcTarget.All,
 * so most receivers compare the sent host name with their own hostName and ignore messages from
 * other servers. The host fills playerList, sends the starting cash and randomized roles, then
 * starts the game. During play, each public call is paired with an RPC that relays the action to
 * GameMng on every client of that host.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;
using Photon.Realtime;

public class NetMng : MonoBehaviourPunCallbacks
{
    /// <summary>
    /// Assigned in InitiateConnection rather than on load, so NetMng.singleton is null until that
    /// call.
    /// </summary>
    public static NetMng singleton;
    [SerializeField] bool isHosting = false;
    /// <summary>
    /// Count of filled slots in playerList, which is also the index of the next free slot;
    /// AcceptMember keeps it at 3 or below.
    /// </summary>
    [SerializeField] int playersInServer = 0;
    [SerializeField] private GameObject nameCanvas;
    [SerializeField] private NameListMng nameList;
    [SerializeField] private WarehouseMng warehouse;
    [SerializeField] private ServerStats serverStats;
    /// <summary>
    /// Three name slots: index 0 is the host and empty strings mark free slots.
    /// </summary>
    [SerializeField] private string[] playerList;
    /// <summary>
    /// Name of the host this client belongs to; most RPCs compare their host argument with it.
    /// </summary>
    [SerializeField] private string hostName;

    /// <summary>
    /// Role index from 0 to 2, set by ReceiveRole; it stays -1 until a game starts.
    /// </summary>
    [SerializeField] private int playerRole = -1;
    /// <summary>
    /// roleList[i] is the role of playerList[i], and the three entries are a permutation of 0, 1
    /// and 2.
    /// </summary>
    [SerializeField] private int[] roleList;
    [SerializeField] private GameObject startGameButton;

    [Header("Server Stats")]
    [SerializeField] Image serverButtonImage;
    [SerializeField] Text serverButtonText;
    [SerializeField] Color openButtonColor;
    [SerializeField] Color closeButtonColor;

    [SerializeField] InputField cashInput;
    [SerializeField] int doneDeinits = 0;

    [Header("Restart")]
    [SerializeField] GameObject joinerRestartText;
    [SerializeField] GameObject hostRestartButton;
    [SerializeField] GameObject restartPanel;

    [Header("Colleague")]
    [SerializeField] PanelsMng panelsMng;
    [SerializeField] GameMng gameMng;
    [SerializeField] DeckPanelMng deckPanelMng;
    [SerializeField] TurnMng turnMng;

    /// <summary>
    /// Must run before the other members, because it sets singleton and allocates playerList;
    /// connecting leads on to OnConnectedToMaster and then OnJoinedRoom.
    /// </summary>
    public void InitiateConnection()
    {
        startGameButton.SetActive(false);
        singleton = this;
        playersInServer = 0;
        playerList = new string[3];
        PhotonNetwork.ConnectUsingSettings();
        deckPanelMng.Init();
    }

    public override void OnConnectedToMaster()
    {
        // The room name is fixed, so every client ends up in the same Photon room no matter which
        // server it hosts or joins.
        PhotonNetwork.JoinOrCreateRoom("Room", new RoomOptions(), TypedLobby.Default);
    }

    public override void OnJoinedRoom()
    {
        Destroy(nameCanvas);
    }

    /// <summary>
    /// Every client clears its list, and each client that is hosting sends its name again, so all
    /// lists rebuild to the current set of hosts.
    /// </summary>
    public void RequestRefleshNameList()
    {
        photonView.RPC("RefleshNameList", RpcTarget.All);
    }

    private void SendName()
    {
        photonView.RPC("AcceptName", RpcTarget.All, warehouse.playerName);
    }

    [PunRPC]
    private void AcceptName(string s)
    {
        nameList.AddName(s);
    }

    [PunRPC]
    private void RefleshNameList()
    {
        nameList.Clear();
        if (isHosting) SendName();
    }

    /// <summary>
    /// The button label names the next action, so while hosting it reads "Close Server" and
    /// pressing it closes the server.
    /// </summary>
    public void ServerButtonInteract()
    {
        if (isHosting)
        {
            serverButtonImage.color = openButtonColor;
            serverButtonText.text = "Host Server";
            CloseServer();
        }
        else
        {
            serverButtonImage.color = closeButtonColor;
            serverButtonText.text = "Close Server";
            HostServer();
        }
    }

    public void HostServer()
    {
        cashInput.gameObject.SetActive(true);
        isHosting = true;
        SendName();
        // The host takes slot 0 and the other two slots start empty.
        playerList = new string[] { warehouse.playerName, "", "" };
        playersInServer = 1;
        serverStats.Reflesh(playerList);
        hostName = warehouse.playerName;
        joinerRestartText.SetActive(false);
        hostRestartButton.SetActive(true);
    }

    public void CloseServer()
    {
        cashInput.gameObject.SetActive(false);
        isHosting = false;
        serverStats.Reset();
        playersInServer = 0;
        // Clients whose hostName matches this host drop their membership; the host matches too,
        // because HostServer set hostName to its own name.
        photonView.RPC("ReceiveSercerClosed", RpcTarget.All, warehouse.playerName);
        joinerRestartText.SetActive(true);
        hostRestartButton.SetActive(false);
        // Runs after isHosting is cleared, so this client no longer answers RefleshNameList and
        // its name drops out of every list.
        RequestRefleshNameList();
    }

    [PunRPC]
    private void ReceiveSercerClosed(string host)
    {
        if (hostName != host) return; //If the receiver is not the host that is closed ignore this message.

        hostName = "";
        serverStats.Reset();
        playersInServer = 0;
    }

    [PunRPC]
    public void AcceptMember(string host, string player)//AcceptMember => JoinInit => RefleshStats
    {
        // Runs on every client, but only the hosting client named by host acts on it; a name
        // already in playerList is ignored. Example: with the host and one member, playersInServer
        // is 2, so the joiner goes into playerList[2], the count becomes 3, and the start button
        // appears.
        if (!isHosting) return;
        if (host == warehouse.playerName)
        {
            foreach (string p in playerList)
            {
                if (p == player) return;
            }

            if (playersInServer < 3)
            {
                playerList[playersInServer] = player;
                playersInServer++;
                serverStats.Reflesh(playerList);
                // JoinInit is sent before RefleshStats so that the joiner's hostName is already
                // set when it checks RefleshStats against it.
                photonView.RPC("JoinInit", RpcTarget.All, host, player);
                photonView.RPC("RefleshStats", RpcTarget.All, host, playerList);
                if (playersInServer == 3 && isHosting)
                {
                    startGameButton.SetActive(true);
                }
            }
            else
            {
                // Every client receives this message, but only the client whose name matches logs
                // the error.
                photonView.RPC("ServerFullError",RpcTarget.All,player);
            }
        }
    }

    [PunRPC]
    public void ServerFullError(string target)
    {
        if (warehouse.playerName == target) Debug.LogError("Error: The Server You're Trying to Join is Full!");
    }

    [PunRPC]
    public void JoinInit(string host, string target)
    {
        if(warehouse.playerName == target)
        {
            hostName = host;
        }
    }

    [PunRPC]
    public void RefleshStats(string host, string[] players)
    {
        if (hostName != host) return;

        serverStats.Reflesh(players);

        // Members replace their list with the host's copy so that playerList indices match on
        // every client; ActivateGame depends on that.
        if(warehouse.playerName != host)
        {
            playerList = players;
        }
    }

    public void JoinTo(string host)
    {
        photonView.RPC("AcceptMember", RpcTarget.All, host, warehouse.playerName);
    }

    [PunRPC]
    private void ActivateGame(string host)
    {
        if (hostName != host) return;
        // Builds names so that names[role] is the player who holds that role. Example: roleList
        // {2,0,1} gives names[2]=playerList[0], names[0]=playerList[1] and names[1]=playerList[2].
        string[] names = new string[3];
        for(int i = 0; i < 3; i++)
        {
            names[roleList[i]] = playerList[i];
        }
        gameMng.SetNameRole(names, playerRole); //names[i] = host의 값에서 i행동권이 누구인가
        StartCoroutine(gameMng.Init());
        Debug.Log("Called gameMng.Init from Net!");
    }

    [PunRPC]
    private void ActivateHomeCanvas()
    {
        panelsMng.ActivateHome();
    }

    public void StartGame()
    {
        // Starting cash is the integer typed into cashInput, or warehouse.firstCash when the text
        // does not parse. Cash and roles are sent before ActivateGame so each client has both when
        // GameMng.Init runs.
        photonView.RPC("ReceiveFirstCash", RpcTarget.All, hostName, int.TryParse(cashInput.text, out int cash) ? cash : warehouse.firstCash);
        RandomizeRole();
        photonView.RPC("ActivateGame", RpcTarget.All, hostName);
        Debug.Log("Ended Start Game Procedure");
    }

    /// <summary>
    /// Adding 1 or 2 modulo 3 makes roleList[1] differ from roleList[0]. Two distinct values from 0
    /// to 2 sum to 1, 2 or 3, and the switch picks the missing value. Example: 2 plus 2 is 4, and 4
    /// mod 3 is 1; the sum is 3, so roleList[2] is 0. All six orders are equally likely.
    /// </summary>
    private void RandomizeRole()//int RoleID = index of host
    {
        roleList = new int[3];
        roleList[0] = Random.Range(0, 3);

        roleList[1] = roleList[0] + Random.Range(1,3);
        roleList[1] %= 3;

        int sum = roleList[0] + roleList[1];
        
        switch(sum)
        {
            case 1: //merge(1,2) =0(1 from 2) field(1st is index 2nd is the value)
                roleList[2] = 2;
                break;
            case 2: //merge(0,2) =1
                roleList[2] = 1;
                break;
            case 3://merge(0,1) = 2 there is NOT merge(1, 0) bacause roleList[0] + Random.range(1~2) will never have 0
                roleList[2] = 0;
                break;
        }

        for (int i = 0; i < 3; i++)
        {
            // Sends one RPC per player, and each carries the whole roleList so that members can
            // copy it.
            photonView.RPC("ReceiveRole", RpcTarget.All, playerList[i], roleList[i], roleList[0], roleList[1], roleList[2]);
        }
    }

    [PunRPC]
    private void ReceiveRole(string name, int role,int r0, int r1, int r2)
    {
        if (name != warehouse.playerName) return;
        playerRole = role;
        // The host keeps the roleList that RandomizeRole already built.
        if (warehouse.playerName != hostName)
        {
            roleList = new int[3];
            roleList[0] = r0;
            roleList[1] = r1;
            roleList[2] = r2;
        }
    }

    [PunRPC]
    private void ReceiveFirstCash(string host, int value)
    {
        if (hostName != host) return;
        warehouse.firstCash = value;
    }

    public void AddScore(int role, int value)
    {
        photonView.RPC("RpcAddScore", RpcTarget.All, hostName, role, value);
    }

    [PunRPC]
    public void RpcAddScore(string host, int role, int value)
    {
        Debug.Log("AddScore Called at NetMng with host : "+host+", role: "+ role.ToString()+", value: "+value.ToString());
        if (hostName != host) return;
        gameMng.AddScore(role, value);
    }

    public void TakeCash(int value)
    {
        photonView.RPC("RpcTakeCash", RpcTarget.All, hostName, value);
    }

    [PunRPC]
    private void RpcTakeCash(string host, int value)
    {
        if (hostName != host) return;
        gameMng.TakeCash(value);
    }

    public void CallForClear(int genre)
    {
        photonView.RPC("ReceiveClear", RpcTarget.All, hostName, genre);
    }

    [PunRPC]
    private void ReceiveClear(string host, int genre)
    {
        if (host != hostName) return;
        gameMng.ClearLine(genre);
    }

    public void CallForbidGenre(int genre)
    {
        photonView.RPC("ForbidGenre", RpcTarget.All, hostName, warehouse.playerName, genre);
    }

    [PunRPC]
    private void ForbidGenre(string host,string player, int genre)
    {
        if (host != hostName) return;
        gameMng.ForbidGenre(player, genre);
    }

    public void PutLRChip(int role, ChipData cd)
    {
        photonView.RPC("RpcPutLRChip", RpcTarget.All, hostName, role, cd.systemID);
    }

    [PunRPC]
    private void RpcPutLRChip(string host, int role, int chipID)
    {//role지칭하는사람이 chipID의 칩을 놓은 걸 가져옴
        if (hostName != host) return;
        // Drops chip IDs that fall outside warehouse.chipData; the IDs are the array indices given
        // in WarehouseMng.Awake.
        if (chipID < 0 || chipID >= warehouse.chipData.Length) return;
        gameMng.PutLRChip(role, warehouse.chipData[chipID]);
    }

    public void StartTurn(int role)
    {
        photonView.RPC("RpcStartTurn", RpcTarget.All, hostName, role);
    }

    [PunRPC]
    private void RpcStartTurn(string host, int role)
    {//host는 누구? role은 지금 활동중인 놈 playerRole은 현재 클라이언트의 역할
        //host = 현재호스트, role=현재 턴에 있는 가지고 있는 놈, 
        if (hostName != host) return;
        // Only the client whose role matches starts its own turn; every other client shows the
        // active player's turn.
        if(playerRole == role)
        {
            gameMng.StartSelfTurn();
        }
        else
        {
            gameMng.StartOtherTurn(role);
        }
    }

    public void FinishGame()
    {
        photonView.RPC("RpcFinishGame", RpcTarget.All, hostName);
    }

    [PunRPC]
    private void RpcFinishGame(string host)
    {
        if (hostName != host) return;
        restartPanel.SetActive(true);
    }

    public void InitRestart()
    {
        // Sending hostName means only this host's clients close the restart panel, tear down
        // TurnMng and return to the home canvas.
        photonView.RPC("Deinit", RpcTarget.All, hostName);
    }

    [PunRPC]
    private void Deinit(string host)
    {
        if (host != hostName) return;
        restartPanel.SetActive(false);
        turnMng.Deinit();
        panelsMng.ActivateHome();
    }
}
