/*
 * Supplies the background and name sprites for lobby game tiles, keyed by the game ids in
 * LobbyManager. Both dictionaries are filled lazily: CheckHasGameSprite runs Init whenever either
 * one is empty, so the first CheckHasGameSprite or SetGameItem call builds them. Backgrounds
 * always come from the inspector sprites. Name sprites also start from the inspector, but each is
 * replaced by a sprite built from a TextureManager texture when that manager is initialized and
 * holds the matching key. SetGameItem then copies both sprites for a known id onto the given
 * images.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameItemController : MonoBehaviour
{
    /// <summary>
    /// TextureManager.MapTexture keys; a key that is present replaces the matching inspector name
    /// sprite in Init.
    /// </summary>
    private static readonly string KEY_SPRITE_HILO = "lobby_game_item_hilo";
    private static readonly string KEY_SPRITE_9K = "lobby_game_item_9k";
    private static readonly string KEY_SPRITE_9K2 = "lobby_game_item_9k2";
    private static readonly string KEY_SPRITE_BAUCUA = "lobby_game_item_baucua";
    private static readonly string KEY_SPRITE_SHANKOEMEE = "lobby_game_item_shankoemee";
    private static readonly string KEY_SPRITE_POKDENG = "lobby_game_item_pokdeng";
    private static readonly string KEY_SPRITE_SAMGONG = "lobby_game_item_samgong";

    /// <summary>
    /// Both maps use the LobbyManager game ids as keys and hold one entry per id after Init.
    /// </summary>
    Dictionary<string, Sprite> gameItemBackgrounds = new Dictionary<string, Sprite>();
    Dictionary<string, Sprite> gameItemNames = new Dictionary<string, Sprite>();
    public Sprite spriteBgGameHilo;
    public Sprite spriteBgCalreTo;
    public Sprite spriteBgCalreTo2;
    public Sprite spriteBgGameBaucua;
    public Sprite spriteBgGameShankoemee;
    public Sprite spriteBgGamePokdeng;
    public Sprite spriteBgGameSamgong;
    public Sprite spriteNameGameHilo;
    public Sprite spriteNameCalreTo;
    public Sprite spriteNameCalreTo2;
    public Sprite spriteNameGameBaucua;
    public Sprite spriteNameGameShankoemee;
    public Sprite spriteNameGamePokdeng;
    public Sprite spriteBNameGameSamgong;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Dictionary.Add throws on a key that already exists, so Init may only run on empty maps,
    /// which is the case CheckHasGameSprite calls it for.
    /// </summary>
    private void Init()
    {
        gameItemBackgrounds.Add(LobbyManager.GAME_HILO, spriteBgGameHilo);
        gameItemBackgrounds.Add(LobbyManager.GAME_9K, spriteBgCalreTo);
        gameItemBackgrounds.Add(LobbyManager.GAME_9K2, spriteBgCalreTo2);
        gameItemBackgrounds.Add(LobbyManager.GAME_BAUCUA, spriteBgGameBaucua);
        gameItemBackgrounds.Add(LobbyManager.GAME_SHANKOEMEE, spriteBgGameShankoemee);
        gameItemBackgrounds.Add(LobbyManager.GAME_POKDENG, spriteBgGamePokdeng);
        gameItemBackgrounds.Add(LobbyManager.GAME_SAMGONG, spriteBgGameSamgong);

        // Without an initialized TextureManager, or for any key it lacks, the inspector name
        // sprite stays in use.
        if (TextureManager.IsInitialized)
        {
            if (TextureManager.MapTexture.ContainsKey(KEY_SPRITE_HILO))
            {
                spriteNameGameHilo = GetSpriteFromServer(KEY_SPRITE_HILO);
            }

            if (TextureManager.MapTexture.ContainsKey(KEY_SPRITE_9K))
            {
                spriteNameCalreTo = GetSpriteFromServer(KEY_SPRITE_9K);
            }

            if (TextureManager.MapTexture.ContainsKey(KEY_SPRITE_9K2))
            {
                spriteNameCalreTo2 = GetSpriteFromServer(KEY_SPRITE_9K2);
            }

            if (TextureManager.MapTexture.ContainsKey(KEY_SPRITE_BAUCUA))
            {
                spriteNameGameBaucua = GetSpriteFromServer(KEY_SPRITE_BAUCUA);
            }

            if (TextureManager.MapTexture.ContainsKey(KEY_SPRITE_SHANKOEMEE))
            {
                spriteNameGameShankoemee = GetSpriteFromServer(KEY_SPRITE_SHANKOEMEE);
            }

            if (TextureManager.MapTexture.ContainsKey(KEY_SPRITE_POKDENG))
            {
                spriteNameGamePokdeng = GetSpriteFromServer(KEY_SPRITE_POKDENG);
            }
            if (TextureManager.MapTexture.ContainsKey(KEY_SPRITE_SAMGONG))
            {
                spriteBNameGameSamgong = GetSpriteFromServer(KEY_SPRITE_SAMGONG);
            }
        }

        // The name map is filled only after the replacements above, so it stores the built
        // sprites; the public fields also keep them.
        gameItemNames.Add(LobbyManager.GAME_HILO, spriteNameGameHilo);
        gameItemNames.Add(LobbyManager.GAME_9K, spriteNameCalreTo);
        gameItemNames.Add(LobbyManager.GAME_9K2, spriteNameCalreTo2);
        gameItemNames.Add(LobbyManager.GAME_BAUCUA, spriteNameGameBaucua);
        gameItemNames.Add(LobbyManager.GAME_SHANKOEMEE, spriteNameGameShankoemee);
        gameItemNames.Add(LobbyManager.GAME_POKDENG, spriteNameGamePokdeng);
        gameItemNames.Add(LobbyManager.GAME_SAMGONG, spriteBNameGameSamgong);
    }

    /// <summary>
    /// Wraps the whole texture in a new Sprite with its pivot at the bottom-left corner; a 256 by
    /// 128 texture gives the rect (0, 0, 256, 128). The caller must first check that the key
    /// exists, because the indexer throws for a missing key.
    /// </summary>
    private Sprite GetSpriteFromServer(string keyTexture)
    {
        Texture2D tmpTexture = TextureManager.MapTexture[keyTexture];

        return Sprite.Create(tmpTexture, new Rect(0, 0, tmpTexture.width, tmpTexture.height), new Vector2(0, 0));
    }

    /// <summary>
    /// For an id missing from either map, both images keep their current sprites.
    /// </summary>
    public void SetGameItem(string gameId, Image imageBg, Image imageName)
    {
        if (CheckHasGameSprite(gameId))
        {
            imageBg.sprite = gameItemBackgrounds[gameId];
            imageName.sprite = gameItemNames[gameId];
        }
    }

    public bool CheckHasGameSprite(string gameId)
    {
        // Either map being empty triggers the one-time build, so the lookups below never run on
        // unfilled maps.
        if (gameItemBackgrounds.Count == 0 || gameItemNames.Count == 0)
        {
            Init();
        }

        return gameItemBackgrounds.ContainsKey(gameId) && gameItemNames.ContainsKey(gameId);
    }
}
