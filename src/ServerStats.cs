/*
 * Shows the joined server as text: the first name is marked as host and each non-empty name after
 * it goes on its own line, or a not-joined message is shown instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServerStats : MonoBehaviour
{
    [SerializeField] Text text;

    public void Init()
    {
        text.text = "Not Joinned to Any Server.";
    }

    public void Reset()
    {
        text.text = "Not Joined to Any Server.";
    }

    public void Reflesh(string[] names)
    {
        // Example: {"A","","C"} becomes "A(host)" and "C" on two lines.
        string t = names[0] + "(host)";
        for(int i = 1; i < names.Length; i++)
        {
            if (!string.IsNullOrEmpty(names[i])) t += "\n" + names[i];
        }

        text.text = t;
    }
}
