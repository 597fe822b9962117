using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part for the game's first scene: builds it, steps frames (the game's log goes to
/// standard output), asks the player before pressing the terms popup's approve button, and ends when
/// the game asks for the next scene. Usage: dotnet run --project example [save folder, default "save"]
/// </summary>
public static class Program
{
    // Ten seconds of game time; the logo needs three once the terms are approved.
    private const int MaxFrames = 600;

    public static void Main(string[] args)
    {
        string saveFolder = Path.GetFullPath(args.Length > 0 ? args[0] : "save");
        EngineHost.SetPersistentDataPath(saveFolder);
        Console.WriteLine("Save folder: " + saveFolder);

        KebabWorldLogo logo = FirstScene.Build();
        GameObject termsPopUp = logo.transform.Find("TermsPopUp").gameObject;
        bool asked = false;
        for (int frame = 0; frame < MaxFrames && SceneManager.GetActiveScene().name == ""; frame++)
        {
            EngineHost.Step();
            if (termsPopUp.activeSelf && !asked)
            {
                asked = true;
                Console.Write("Approve the terms? [y/n] ");
                string answer = Console.ReadLine();
                if (answer == null)
                {
                    Console.WriteLine();
                    Console.WriteLine("No answer on standard input: ending without approving the terms.");
                    return;
                }
                if (!answer.Trim().StartsWith("y", StringComparison.OrdinalIgnoreCase))
                {
                    Console.WriteLine("Terms not approved: the game stays on the terms popup.");
                    return;
                }
                termsPopUp.transform.Find("ApproveButton").GetComponent<Button>().onClick.Invoke();
            }
        }
        string nextScene = SceneManager.GetActiveScene().name;
        Console.WriteLine(nextScene == "" ? "The game asked for no scene." : "The game asks for the next scene: " + nextScene);
    }
}
