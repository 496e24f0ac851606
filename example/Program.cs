using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts in "Create Party", presses the host button, then holds the fire button and turns in
/// "Base-abaalba" until the match is won or lost, or five minutes of game time are up.
/// </summary>
public static class Program
{
    public static void Main()
    {
        UnityEngine.Random.InitState(1);
        Scenes.Setup();
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine($"[{Time.time:F1}s] scene {scene.name}");
        SceneManager.LoadScene("Create Party");
        Engine.Frame(0.02f);

        GameObject.Find("HostButton").GetComponent<HostMode>().LoadScene();
        Engine.Hold(KeyCode.Mouse0, true);
        Engine.SetAxis("Mouse X", 1);
        string shown = "";
        while (Time.time < 300 && SceneManager.GetActiveScene().name != "WinBoss" && SceneManager.GetActiveScene().name != "GameOver")
        {
            Engine.Frame(0.02f);
            var player = GameObject.FindGameObjectsWithTag("Player");
            string now = $"captains {Text("Capitaines")}, pawns {Text("Pawns")}, waves left {Text("Waves")}, "
                + $"player health {(player.Length > 0 ? player[0].GetComponent<PlayerStats>().health.ToString() : "-")}";
            if (now != shown)
            {
                Console.WriteLine($"[{Time.time:F1}s] {now}");
                shown = now;
            }
        }
    }

    private static string Text(string name) => GameObject.Find(name)?.GetComponent<TextMeshProUGUI>().text ?? "-";
}
