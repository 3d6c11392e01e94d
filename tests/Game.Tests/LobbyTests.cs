using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;

public class LobbyTests : SceneTest
{
    [Fact]
    public void N1_EachPlayerJoiningTheServerGetsANamedPanelUnderTheLobbyMenu()
    {
        var printed = new List<string>();
        Engine.Log = printed.Add;
        GameObject menu = Make("Lobby Menu");
        Add<RectTransform>(menu);
        Add<NetworkIdentity>(menu);
        Lobby lobby = Add<Lobby>(menu);
        GameObject panel = Make("Player Panel");
        Add<RectTransform>(panel);
        Add<NetworkIdentity>(panel);
        Add<PlayerInfoUpdate>(panel);
        Scenes.Text("Label", panel.transform);
        // The lobby copies this registered prefab for each player that joins.
        lobby.panelPrefab = Engine.Prefab(panel);
        GameObject host = Make("Host");
        Add<NetworkIdentity>(host);
        Add<LobbyInstantiate>(host).lobbyMenu = menu;
        NetworkServer.Spawn(host);
        LobbyManager manager = Add<LobbyManager>(Make("Manager"));
        manager.lobbyMenu = Make("Game Menu");
        Frames(1);

        foreach (string name in new[] { "Player A", "Player B" })
        {
            GameObject player = Make(name);
            Add<NetworkIdentity>(player);
            Add<PlayerJoin>(player);
            NetworkServer.Spawn(player);
            Frames(1);
        }
        PlayerInfoUpdate[] panels = menu.GetComponentsInChildren<PlayerInfoUpdate>();
        // Panels are labelled by join order, Player 1 and Player 2, not by the player objects'
        // names.
        Assert.Equal(new[] { "Player 1", "Player 2" }, System.Array.ConvertAll(panels, p => p.GetComponentInChildren<Text>().text));
        Assert.All(panels, p => Assert.Same(menu.transform, p.transform.parent));
        // Each panel sits 0.15 lower than the one before: its top anchor goes from 0.95 to 0.80,
        // and its bottom anchor is 0.10 below its top, 0.70.
        Near(new Vector3(0.95f, 0.95f, 0), panels[0].GetComponent<RectTransform>().anchorMax);
        Near(new Vector3(0.95f, 0.80f, 0), panels[1].GetComponent<RectTransform>().anchorMax);
        Near(new Vector3(0.1f, 0.70f, 0), panels[1].GetComponent<RectTransform>().anchorMin);
        manager.StartGame();
        Assert.Contains("thing", printed);
    }
}
