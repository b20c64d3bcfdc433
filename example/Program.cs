// The start: plays the engine's part for the title scene's boot objects whose code needs no scene content.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        // The boot objects are created inactive, as a scene holds them, and then activated.
        GameObject gameManager = new GameObject("GameManager");
        gameManager.SetActive(false);
        gameManager.AddComponent<GameManager>();

        GameObject gpgsManager = new GameObject("GPGSManager");
        gpgsManager.SetActive(false);
        gpgsManager.AddComponent<GPGSManager>();
        gpgsManager.AddComponent<PurchaserManager>();
        gpgsManager.AddComponent<AdsManager>();

        gameManager.SetActive(true);
        gpgsManager.SetActive(true);

        // A moment of frames at 60 frames a second.
        EngineHost.RunFrames(120);

        DataManager data = GameManager.instance.m_DataManager;
        Debug.Log("Data tables loaded: " + data.FindCharacters().Count + " characters, " + data.FindElevators().Count + " elevators, " + data.FindPets().Count + " pets, " + data.FindShops().Count + " shop rows");
        Debug.Log("Signed in: " + Social.localUser.authenticated + ", coins " + data.GetMyCoin + ", gems " + data.GetMyDia);
        Debug.Log("Exceptions: " + EngineHost.Errors.Count);
        Environment.Exit(EngineHost.Errors.Count == 0 ? 0 : 1);
    }
}
