// main_game, built in code: GamePlayControl with the three mini-games, EscapeToScene, the
// scrolling background, and the character prefab (girl or dog) with its Spine skeleton data.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStub;

public static partial class Scenes
{
    /// <summary>The build's character: "girl" or "dog".</summary>
    public static string Character = "girl";

    private static void MainGameScene()
    {
        Camera(5);
        Make("EscapeToScene", null, 0, 0, typeof(EscapeToScene));
        GamePlayControl control = Make("GamePlayControl", null, 0, 0, typeof(GamePlayControl)).GetComponent<GamePlayControl>();
        Set(control, "m_Games", new List<BaseMinigame> { CountingGame(), MatchingPairsGame(), StickersGame() });
        Background();
    }

    /// <summary>A game on its own root, with its canvas (off until the game starts) and title.</summary>
    private static T Game<T>(string title) where T : BaseMinigame
    {
        T game = Make(typeof(T).Name, null, 0, 0, typeof(T)).GetComponent<T>();
        GameObject canvas = Make("Canvas", game.transform, 0, 0, typeof(Canvas));
        Set(game, "m_GameCanvas", canvas.GetComponent<Canvas>());
        Set(game, "m_GameTitle", Label("Title", canvas.transform, title));
        Set(game, "fruitsDatabase", Resources.Load("FruitsDatabase"));
        // The curve's middle point, in world units here rather than canvas pixels.
        object lunchbox = typeof(BaseMinigame).GetField("m_LunchboxData", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game);
        Set(lunchbox, "_distanceOfPerpendicularForMiddlePoint", -2f);
        canvas.SetActive(false);
        return game;
    }

    private static BaseMinigame CountingGame()
    {
        CountingGame game = Game<CountingGame>("Count the fruits");
        GameObject list = Make("ItemList", game.GameCanvas.transform);
        Set(game, "m_ItemList", list);
        List<GenericItem> items = new List<GenericItem>();
        for (int i = 0; i < 8; i++)
        {
            GenericItem item = Make("Item" + (i + 1), list.transform, -3 + 2 * (i % 4), 1 - 2 * (i / 4), typeof(Image), typeof(GenericItem)).GetComponent<GenericItem>();
            Set(item, "m_Image", item.GetComponent<Image>());
            items.Add(item);
        }
        Set(game, "m_GenericItemList", items);
        return game;
    }

    private static BaseMinigame MatchingPairsGame()
    {
        MatchingPairsGame game = Game<MatchingPairsGame>("Find the pairs");
        Set(game, "m_ItemList", Make("ItemList", game.GameCanvas.transform));
        Set(game, "m_MatchItem", Engine.Prefab(() =>
        {
            MatchItem card = Make("Card", null, 0, 0, typeof(Image), typeof(MatchItem)).GetComponent<MatchItem>();
            Set(card, "m_Image", card.GetComponent<Image>());
            Set(card, "m_BackSprite", Blank("card_back"));
            ((RectTransform)card.transform).sizeDelta = new Vector2(2, 2);
            return card.gameObject;
        }));
        return game;
    }

    private static BaseMinigame StickersGame()
    {
        StickersGame game = Game<StickersGame>("Put a sticker on the board");
        Transform canvas = game.GameCanvas.transform;
        game.stickerParrent = Picture("Board", canvas, "board").transform;
        game.cornerLD = Make("CornerLD", canvas, -3, -2).transform;
        game.cornerRU = Make("CornerRU", canvas, 3, 2).transform;
        game.anim = new AnimationClip[4];
        for (int i = 0; i < 4; i++) game.anim[i] = new AnimationClip { name = "sticker_anim_" + i };
        Set(game, "m_StickerList", Make("StickerList", canvas).transform);
        List<GameObject> stickers = new List<GameObject>();
        for (int i = 0; i < 2; i++)
        {
            int n = i;
            stickers.Add(Engine.Prefab(() =>
            {
                GameObject sticker = Make("Sticker" + (n + 1), null, -4.5f + 9 * n, -3, typeof(Image), typeof(Sticker), typeof(Animation));
                sticker.GetComponent<Image>().sprite = Blank("sticker_" + (n + 1));
                sticker.GetComponent<Sticker>().stickersGame = game;
                Make("Trail", sticker.transform, 0, 0, typeof(ParticleSystem));
                return sticker;
            }));
        }
        Set(game, "m_StickerPrefabs", stickers);
        return game;
    }

    /// <summary>Layers, props and splats that BackgroundScroller rolls while the character runs.</summary>
    private static void Background()
    {
        BackgroundScroller scroller = Make("BackgroundScroller", null, 0, 0, typeof(BackgroundScroller)).GetComponent<BackgroundScroller>();
        Set(scroller, "m_Layers", new List<BackgroundLayer> { Prop("Hills", typeof(BackgroundLayer), 1400, 800).GetComponent<BackgroundLayer>() });
        Set(scroller, "m_LeftObjectVariations", new List<GameObject> { Prop("Tree", typeof(BackgroundItem), 150, 300), Prop("Bush", typeof(BackgroundItem), 150, 100) });
        Set(scroller, "m_VarationsLane", Make("VariationsLane", null, -5, -1).transform);
        Set(scroller, "m_BgLane", Make("BgLane", null, 0, 0).transform);
        BackgroundSplatGenerator splats = Make("SplatGenerator", null, 0, -3.5f, typeof(BackgroundSplatGenerator)).GetComponent<BackgroundSplatGenerator>();
        Set(splats, "generateAreaBase", new Rect(0, 0, 3, 1));
        Set(splats, "generateAreaRand", new Rect(0, 0, 2, 1));
        Set(splats, "splatsPrefab", new List<GameObject> { Prop("Splat", typeof(SplatItem), 50, 50) });
        Set(splats, "m_SplatsLane", splats.transform);
        Set(scroller, "bgSplatGenerator", splats);
    }

    /// <summary>A prefab with a sprite and the given component.</summary>
    private static GameObject Prop(string name, Type component, float width, float height)
    {
        return Engine.Prefab(() =>
        {
            GameObject go = Sprite2D(name, null, name.ToLower(), 0, 0, width, height);
            go.AddComponent(component);
            return go;
        });
    }

    /// <summary>
    /// The character: side (running) and front (idle, answers) skeletons, the lunchbox and the
    /// thought bubble.
    /// </summary>
    private static GameObject CharacterPrefab()
    {
        bool dog = Character == "dog";
        Type type = dog ? typeof(DogCharacter) : typeof(GirlCharacter);
        string prefix = dog ? "dog" : "girl";
        GameObject go = Make(dog ? "Dog" : "Girl", null, 0, 0, type);
        Component character = go.GetComponent(type);
        Dictionary<string, float> durations = new Dictionary<string, float>
        {
            { "idle", 1 }, { "happy", 1 }, { "accept", 1 }, { "deny", 0.8f }, { "run_anim", 0.5f }, { "leap2", 1.2f }
        };
        foreach (string view in new[] { "side", "front" })
        {
            SkeletonAnimation skeleton = Make(prefix + "_" + view, go.transform, 0, 0, typeof(SkeletonAnimation)).GetComponent<SkeletonAnimation>();
            skeleton.animationDurations = durations;
            Set(character, prefix + "_" + view, skeleton);
        }
        Set(character, "m_Lunchbox", Make("Lunchbox", go.transform, 1.5f, -0.5f, typeof(Lunchbox)).GetComponent<Lunchbox>());
        Set(character, "m_ThoughtsCloud", ThoughtsCloud(go.transform));
        Set(character, "m_AppearTimeCurve", AnimationCurve.Linear(0, 0, 1, 1));
        return go;
    }

    private static CharacterThoughtsCloud ThoughtsCloud(Transform parent)
    {
        CharacterThoughtsCloud cloud = Make("ThoughtsCloud", parent, 1, 2.5f, typeof(CharacterThoughtsCloud)).GetComponent<CharacterThoughtsCloud>();
        GameObject root = Make("Bubble", cloud.transform);
        Set(cloud, "m_ThoughtsUiRoot", root);
        Set(cloud, "m_NumbersText", Label("NumberText", root.transform));
        Set(cloud, "m_GenericText", Label("GenericText", root.transform));
        Set(cloud, "m_ImageShape", Picture("Shape", root.transform, null));
        Set(cloud, "m_ImageNumber", Picture("Number", root.transform, null));
        Set(cloud, "m_ImageWord", Picture("Word", root.transform, null));
        Set(cloud, "m_ColorLetter", Picture("ColorLetter", root.transform, null));
        Set(cloud, "numbersColors", new[] { Color.red, Color.yellow, Color.green, Color.blue, Color.cyan, Color.red, Color.yellow, Color.green });
        Set(cloud, "m_NumberSprites", new List<Sprite> { Blank("W_1"), Blank("W_2"), Blank("W_3"), Blank("W_4"), Blank("W_5") });
        Set(cloud, "m_ColorWordsSprites", new List<Sprite> { Sprite.Create("c_red", 300, 100), Sprite.Create("c_green", 100, 100) });
        Set(cloud, "m_ColorWordsSpritesWidth", 200f);
        Set(cloud, "m_ColorWordsSpritesHeight", 50f);
        Set(cloud, "m_ColorLetterSprites", new List<Sprite> { Blank("L_a_red"), Blank("L_b_green") });
        GameObject fallback = Make("ColorWordText", root.transform, 0, 0, typeof(Text), typeof(FontScaler));
        Set(cloud, "newText", fallback.GetComponent<FontScaler>());
        return cloud;
    }
}
