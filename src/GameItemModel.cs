/*
 * Serializable record that ties a game id to the scene the game is played in and the lobby scene
 * it returns to. create fills all three fields in a single call.
 */
using System;
using UnityEngine;

[Serializable]
public class GameItemModel
{
    public string gameId;
    public string gameSceneName;
    public string gameLobbySceneName;

    public static GameItemModel create(string gameId, string gameSceneName, string gameLobbySceneName)
    {
        var model = new GameItemModel();
        model.gameId = gameId;
        model.gameSceneName = gameSceneName;
        model.gameLobbySceneName = gameLobbySceneName;        
        return model;
    }
}
