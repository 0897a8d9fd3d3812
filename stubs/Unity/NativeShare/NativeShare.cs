// Stand-in for the NativeShare plugin: the share sheet is a device, so the text goes to the log.
using UnityEngine;

public class NativeShare
{
    public static string LastShared;
    string text;

    public NativeShare SetText(string text)
    {
        this.text = text;
        return this;
    }

    public void Share()
    {
        LastShared = text;
        Debug.Log("[Share] " + text);
    }
}
