// Stand-in for the NativeShare device plugin: Share logs what would be shared and records its text in
// LastShared for the host and tests.
using UnityEngine;

public class NativeShare
{
    string title;
    string subject;
    string text;

    static NativeShare()
    {
        EngineHost.Resetting += () => LastShared = null;
    }

    public static string LastShared { get; private set; }

    public NativeShare SetTitle(string title)
    {
        this.title = title;
        return this;
    }

    public NativeShare SetSubject(string subject)
    {
        this.subject = subject;
        return this;
    }

    public NativeShare SetText(string text)
    {
        this.text = text;
        return this;
    }

    public void Share()
    {
        Debug.Log("NativeShare - share \"" + title + "\" / \"" + subject + "\": " + text);
        LastShared = text;
    }
}
