/*
 * Stores the typed player name in the warehouse, starts the network connection, shows the connect
 * panel and destroys this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class NameInputMng : MonoBehaviour
{
    [SerializeField] InputField inputField;
    [SerializeField] WarehouseMng wareHouse;
    [SerializeField] private GameObject connectPanel;
    [SerializeField] NetMng netMng;

    public void ConfirmName()
    {
        wareHouse.playerName = inputField.text;
        // A name made only of spaces stops here, after it has already been stored.
        if (wareHouse.playerName.Replace(" ","") == "") return;

        // ConnectServer Request are done here
        netMng.InitiateConnection();

        connectPanel.SetActive(true);

        Destroy(gameObject);
    }
}
