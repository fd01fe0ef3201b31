/*
 * xUnit tests that drive the game's scenes through TestHost and the Engine frame loop, then check
 * what the game left behind: object positions and visibility, skeleton animation names, the sound
 * ids in MasterAudio.Played, the Countly events and the interstitial count. Each test starts or
 * restarts a scene through TestHost, steps frames or seconds, and asserts at fixed points in time,
 * so the frame and second counts are part of what is checked. The private helpers look things up
 * in the loaded scene by name or type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;
using UnityStub;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests
{
    // ---------------- helpers ----------------
    private static void RunUntil(Func<bool> done, int maxFrames = 300)
    {
        // done is checked before every frame, so no frame runs if it is already true. After at
        // most maxFrames frames the final assert fails the test if the condition never held.
        for (int i = 0; i < maxFrames && !done(); i++) Engine.Frame();
        Assert.True(done());
    }

    private static bool Tracked(string key)
    {
        // Matches any recorded event with this key, so it shows that the event was sent at least
        // once but not how often.
        return CountlyManager.Instance.Events.Any(e => e.Key == key);
    }

    private static T Game<T>() where T : BaseMinigame
    {
        return Object.FindObjectOfType<T>();
    }

    private static bool Shown(BaseMinigame game)
    {
        // Reads activeSelf, not activeInHierarchy, so a game counts as shown from its own canvas
        // flag even when a parent is inactive.
        return game.GameCanvas.gameObject.activeSelf;
    }

    private static Text Title(BaseMinigame game)
    {
        // Transform.Find here matches only a direct child, so the Text must sit right under the
        // canvas under the name "Title".
        return game.GameCanvas.transform.Find("Title").GetComponent<Text>();
    }

    private static SkeletonAnimation Skeleton(string name)
    {
        // Inactive children are included because the side skeletons stay inactive until a run
        // starts. First throws if no skeleton has this name.
        return Object.FindObjectOfType<BaseCharacter>().GetComponentsInChildren<SkeletonAnimation>(true).First(s => s.name == name);
    }

    /// <summary>main_game with only these mini-games selected (and saved) before it loads.</summary>
    private static void StartGameWith(bool fromMenu, params GameData.TYPE_LEVEL[] levels)
    {
        // The selection is written and saved while the starting scene is up, so main_game already
        // sees only these levels when it loads.
        TestHost.Start(fromMenu ? "main_menu" : "main_game");
        GameData.Instance.listSelectedLevels = levels.ToList();
        GameData.Instance.Save();
        TestHost.Load("main_game");
    }

    private static List<GenericItem> ShownItems()
    {
        // Passing false leaves out items on inactive objects, so only the items on screen are
        // returned.
        return Game<CountingGame>().GetComponentsInChildren<GenericItem>(false).ToList();
    }

    // ---------------- the mini-game sequence ----------------
    [Fact]
    public void MiniGamesFollowOneAnotherWithRunScrollTrackingAndAds()
    {
        // Checks one whole hand-over between mini-games: the counting game is finished by tapping,
        // the character runs, both games and the backgrounds scroll, and then the next game sits
        // at the origin.
        TestHost.Start("main_menu");
        TestHost.Load("main_game");
        Engine.RunSeconds(0.3f);
        Assert.Equal(new Vector3(-3.5f, -2, 0), Program.Find("Girl").transform.position);
        CountingGame counting = Game<CountingGame>();
        Assert.True(Shown(counting));
        Assert.Equal(Vector3.zero, counting.transform.position);
        Assert.Equal(1, Title(counting).color.a);
        Assert.True(Tracked("start_mg_countinggame"));

        // Tapping every shown item ends the counting game whatever number it asked for.
        foreach (GenericItem item in ShownItems()) TestHost.Command("tap " + item.name);
        SkeletonAnimation side = Skeleton("girl_side");
        Transform hills = Program.Find("Hills(Clone)").transform, splat = Program.Find("Splat(Clone)").transform;
        float hillsX = hills.position.x, splatX = splat.position.x;
        // The side skeleton turning active marks the start of the run. After that exactly one
        // other game must be shown, or Single throws.
        RunUntil(() => side.gameObject.activeSelf);
        BaseMinigame next = Object.FindObjectsOfType<BaseMinigame>().Single(g => g != counting && Shown(g));
        // 20 frames into the run, the old game must be left of the origin, the new one right of
        // it, and both background layers shifted left.
        Engine.Run(20);
        Assert.Equal("run_anim", side.state.GetCurrentName(0));
        Assert.True(counting.transform.position.x < 0 && next.transform.position.x > 0);
        Assert.True(hills.position.x < hillsX && splat.position.x < splatX);
        Assert.Equal(1, PathologicalGames.PoolManager.Pools["Pool"].SpawnedCount);
        // The finish event is not sent while the run is still going.
        Assert.False(Tracked("finish_mg_countinggame"));

        Engine.RunSeconds(1.5f);
        Assert.False(Shown(counting));
        // -40/3 is about -13.333 units, checked to three decimal places.
        Assert.Equal(-40f / 3, counting.transform.position.x, 3);
        Assert.Equal(Vector3.zero, next.transform.position);
        Assert.Equal(0, Title(counting).color.a);
        Assert.Equal(1, Title(next).color.a);
        Assert.True(Tracked("finish_mg_countinggame") && Tracked("start_mg_" + next.name.ToLower()));
        Assert.Equal("idle", Skeleton("girl_front").state.GetCurrentName(0));
        Assert.True(Skeleton("girl_front").gameObject.activeSelf && Program.Find("Lunchbox") != null);

        // No interstitial has been shown yet. startNextGame followed by two seconds must bring the
        // count to exactly one.
        Assert.Equal(0, AdmobAd.Instance().interstitialsShown);
        GamePlayControl.Instanse.startNextGame();
        Engine.RunSeconds(2);
        Assert.Equal(1, AdmobAd.Instance().interstitialsShown);
        // Nothing may have gone into Engine.Exceptions in any frame of the test.
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DogIsPlacedAndRunsToTheNextGame()
    {
        // Setting Scenes.Character and calling Register again before the load makes main_game
        // build with the dog in place of the girl.
        TestHost.Restart(false);
        Scenes.Character = "dog";
        Scenes.Register();
        TestHost.Load("main_game");
        Assert.Equal(new Vector3(-3.5f, -2, 0), Program.Find("Dog").transform.position);
        foreach (GenericItem item in ShownItems()) TestHost.Command("tap " + item.name);
        RunUntil(() => Skeleton("dog_side").gameObject.activeSelf);
        Assert.Equal("leap2", Skeleton("dog_side").state.GetCurrentName(0));
        // Right after the run starts, both the old and the next game are shown.
        Assert.Equal(2, Object.FindObjectsOfType<BaseMinigame>().Count(Shown));
    }

    // ---------------- counting (and the collect curve) ----------------
    [Fact]
    public void CountingGameCountsEachTapIntoTheLunchboxAndMovesOnAtN()
    {
        TestHost.Start("main_game");
        // After 3.5 s the target number is up in the bubble and the explanation has played.
        Engine.RunSeconds(3.5f);
        Text numberText = Program.Find("Bubble").transform.Find("NumberText").GetComponent<Text>();
        Image numberImage = Program.Find("Bubble").transform.Find("Number").GetComponent<Image>();
        // Numbers come either as text or as an image whose sprite name carries the digits after
        // two leading characters; ThinkNumber(3) below gives "W_3", which reads as 3.
        int n = numberText.gameObject.activeSelf ? int.Parse(numberText.text) : int.Parse(numberImage.sprite.name.Substring(2));
        List<GenericItem> items = ShownItems();
        // n is at least 2 and leaves at least one item untapped, so the fade of the leftover items
        // can be checked.
        Assert.InRange(n, 2, items.Count - 1);
        // The last three sounds are the explanation: "g6", the target as "d_n", then "g6_1".
        Assert.Equal(new[] { "g6", "d_" + n, "g6_1" }, MasterAudio.Played.Skip(MasterAudio.Played.Count - 3));

        // The first item flies on the curve bent by the perpendicular (-y, x) of the lunchbox line.
        GenericItem first = items[0];
        Vector2 start = first.transform.position, box = Program.Find("Lunchbox").transform.position;
        // The handler is called with null event data, so it must not read from it.
        first.OnPointerClick(null);
        Assert.Contains("d_1", MasterAudio.Played);
        Engine.Run(15);
        Vector2 middle = (start + box) / 2 - new Vector2(-box.y, box.x).normalized;
        // After 15 frames the item must be within 0.01 of the curve's midpoint.
        Assert.True(((Vector2)first.transform.position - middle).magnitude < 0.01f, "halfway at " + first.transform.position);
        Engine.Run(18);
        // After 18 more frames it sits exactly on the lunchbox and has shrunk to zero scale.
        Assert.Equal((Vector3)box, first.transform.position);
        Assert.Equal(Vector3.zero, first.transform.localScale);
        int played = MasterAudio.Played.Count;
        first.OnPointerClick(null);
        // A second tap on an item already collected plays no sound.
        Assert.Equal(played, MasterAudio.Played.Count);

        CountingGame game = Game<CountingGame>();
        for (int k = 2; k <= n; k++)
        {
            Assert.True(Shown(game));
            // Item k-1 is the k-th tap; each must say "d_k", and the game must still be shown
            // before it.
            TestHost.Command("tap " + items[k - 1].name);
            Assert.Equal("d_" + k, MasterAudio.Played.Last(id => id.StartsWith("d_")));
        }
        Engine.RunSeconds(1);
        // Items from index n on were never tapped and must have faded to alpha 0 a second after
        // the last tap.
        Assert.All(items.Skip(n), i => Assert.Equal(0, i.GetComponent<Image>().color.a));
        RunUntil(() => !Shown(game));
        // Once the counting game hides, exactly one mini-game is shown.
        Assert.Single(Object.FindObjectsOfType<BaseMinigame>(), Shown);
    }

    // ---------------- matching pairs ----------------
    [Fact]
    public void MatchingPairsKeepsSameCardsOpenClosesDifferentOnesAndMovesOn()
    {
        StartGameWith(true, GameData.TYPE_LEVEL.MATCHING_PAIRS);
        MatchingPairsGame game = Game<MatchingPairsGame>();
        List<MatchItem> cards = game.GetComponentsInChildren<MatchItem>().ToList();
        Func<MatchItem, string> face = c => c.GetComponent<Image>().sprite.name;
        // Eight cards, all face down at the start.
        Assert.Equal(8, cards.Count);
        Assert.All(cards, c => Assert.Equal("card_back", face(c)));

        // b is the first card whose fruit differs from a's, so the two make a wrong match.
        MatchItem a = cards[0], b = cards.First(c => c.Fruit.Id != a.Fruit.Id);
        TestHost.Command("tap " + a.name);
        Assert.Equal(a.Fruit.Texture.name, face(a));
        b.OnPointerClick(null);
        // Just before WaitTimeAfterIncorrectMatch runs out both wrong cards still show their
        // faces; 0.1 s after it, both are turned back and the girl plays "deny".
        Engine.RunSeconds(game.WaitTimeAfterIncorrectMatch - 0.1f);
        Assert.Equal(b.Fruit.Texture.name, face(b));
        Assert.Equal(a.Fruit.Texture.name, face(a));
        Engine.RunSeconds(0.2f);
        Assert.Equal("deny", Skeleton("girl_front").state.GetCurrentName(0));
        Assert.Equal("card_back", face(a));
        Assert.Equal("card_back", face(b));

        foreach (IGrouping<string, MatchItem> pair in cards.GroupBy(c => c.Fruit.Id))
        {
            // Tapping both cards of each pair keeps them open and plays that fruit's sound id, the
            // latest id starting with "f".
            foreach (MatchItem card in pair) TestHost.Command("tap " + card.name);
            Assert.All(pair, c => Assert.Equal(c.Fruit.Texture.name, face(c)));
            Assert.Equal(SoundManager.GetFruitSoundId(pair.Key), MasterAudio.Played.Last(id => id.StartsWith("f")));
        }
        // The finish event is sent some frames after the last pair, not on the tap itself.
        Assert.False(Tracked("finish_mg_matchingpairsgame"));
        RunUntil(() => Tracked("finish_mg_matchingpairsgame"));
        // == null is true for a destroyed object, so the old cards are gone. The game stays shown
        // with a new set of face-down cards.
        Assert.True(cards[0] == null);
        Assert.True(Shown(game));
        Assert.All(game.GetComponentsInChildren<MatchItem>(), c => Assert.Equal("card_back", face(c)));
    }

    // ---------------- stickers ----------------
    [Fact]
    public void StickerDroppedOnTheBoardIsLockedAndAnimatedElsewhereGoesBack()
    {
        StartGameWith(false, GameData.TYPE_LEVEL.STICKERS);
        GameObject sticker = Program.Find("Sticker1");
        Vector3 start = sticker.transform.position;
        // A drop off the board returns the sticker to where it started, still under StickerList.
        TestHost.Command("drag Sticker1 0 -100");
        Assert.Equal(start, sticker.transform.position);
        Assert.Equal("StickerList", sticker.transform.parent.name);

        // A drop at 346, 230 lands on the board: the sticker is moved under Board, plays one of
        // Sticker0 to Sticker3, and its clip name ends in the same digit.
        TestHost.Command("drag Sticker1 346 230");
        Assert.Equal("Board", sticker.transform.parent.name);
        Animation animation = sticker.GetComponent<Animation>();
        Assert.Matches("^Sticker[0-3]$", animation.playing);
        Assert.Equal("sticker_anim_" + animation.playing.Last(), animation.clip.name);
        Vector3 placed = sticker.transform.position;
        Assert.True(placed.magnitude < 0.1f);
        // A placed sticker is locked: dragging it again leaves it where it is.
        TestHost.Command("drag Sticker1 0 -100");
        Assert.Equal(placed, sticker.transform.position);

        // The placed sticker is destroyed. Two seconds later a new Sticker1 is back at the
        // starting position and the game is still shown.
        RunUntil(() => sticker == null);
        Engine.RunSeconds(2);
        Assert.True(Shown(Game<StickersGame>()));
        Assert.Equal(start, Program.Find("Sticker1").transform.position);
    }

    // ---------------- back to the menu ----------------
    [Fact]
    public void EscapeInTheGameLoadsTheMenuWithAClick()
    {
        TestHost.Start("main_game");
        TestHost.Command("key escape");
        // The key press loads main_menu at once, within the command, and plays the click sound
        // "ItemTap".
        Assert.Equal("main_menu", Application.loadedLevelName);
        Assert.Contains("ItemTap", MasterAudio.Played);
    }

    // ---------------- the thought bubble ----------------
    [Fact]
    public void ThoughtBubbleShowsOneKindOfContentAtATime()
    {
        TestHost.Start("main_game");
        BaseCharacter girl = BaseCharacter.Instanse;
        Transform bubble = Program.Find("Bubble").transform;
        // Lists the names of the bubble's active children, so each check below sees exactly which
        // single kind of content is up.
        Func<string> shown = () => string.Join(",", bubble.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
        Func<string, Image> image = name => bubble.Find(name).GetComponent<Image>();
        Func<string, Text> text = name => bubble.Find(name).GetComponent<Text>();

        girl.ThinkEmpty();
        Assert.Equal("", shown());
        girl.ThinkNumber(3);
        Assert.Equal("Number", shown());
        Assert.Equal("W_3", image("Number").sprite.name);
        girl.ThinkNumber(6);
        // Only the color is checked for 6. At 8 the number moves to NumberText, in green.
        Assert.Equal(Color.red, text("NumberText").color);
        girl.ThinkNumber(8);
        Assert.Equal("NumberText", shown());
        Assert.Equal("8", text("NumberText").text);
        Assert.Equal(Color.green, text("NumberText").color);
        girl.ThinkNumber(3);
        Assert.Equal("Number", shown());

        Sprite star = Sprite.Create("star", 100, 100);
        girl.ThinkWordColor("blue", Color.blue);
        Assert.Equal("ColorWordText", shown());
        Assert.Equal("blue", text("ColorWordText").text);
        Assert.Equal(Color.blue, text("ColorWordText").color);
        girl.ThinkShape(star);
        Assert.Equal("Shape", shown());
        girl.ThinkWordColor("blue", Color.blue);
        girl.ThinkWordColor("Red", Color.white);
        Assert.Equal("Word", shown());
        // The word is lowercased for the sprite name: "Red" gives "c_red".
        Assert.Equal("c_red", image("Word").sprite.name);
        // The 300x100 sprite fits the 200x50 box with its proportions kept.
        Assert.Equal(new Vector2(150, 50), image("Word").rectTransform.sizeDelta);

        girl.ThinkColorLetter("A", "Red");
        Assert.Equal("ColorLetter", shown());
        // Letter and color are both lowercased: "A" with "Red" gives "L_a_red".
        Assert.Equal("L_a_red", image("ColorLetter").sprite.name);
        girl.ThinkColorLetter("z", "red");
        // "z" has no letter sprite, so it falls back to GenericText in yellow whatever color was
        // asked for.
        Assert.Equal("GenericText", shown());
        Assert.Equal("z", text("GenericText").text);
        Assert.Equal(Color.yellow, text("GenericText").color);

        girl.ThinkShape(star);
        Assert.Equal("Shape", shown());
        Assert.Same(star, image("Shape").sprite);
        girl.ThinkWord("hi", Color.blue, 0.7f);
        Assert.Equal("GenericText", shown());
        // The scale given to ThinkWord is applied evenly on all three axes of GenericText.
        Assert.Equal(new Vector3(0.7f, 0.7f, 0.7f), bubble.Find("GenericText").localScale);
        girl.ThinkStop();
        // ThinkStop hides the whole bubble, not only its children.
        Assert.False(bubble.gameObject.activeSelf);
    }

    // ---------------- sounds ----------------
    [Fact]
    public void SoundManagerPlaysIdsAndSequencesInOrderAndMutesBusesFromGameData()
    {
        TestHost.Restart(false);
        SoundManager caller = new GameObject("Caller", typeof(SoundManager)).GetComponent<SoundManager>();
        SoundManager.PlayPuzzleExplanation(caller, "Kiwi");
        // The first clip plays at once, and the rest follow over the next 2.2 s.
        Assert.Equal(new[] { "g2_1" }, MasterAudio.Played);
        Engine.RunSeconds(2.2f);
        Assert.Equal(new[] { "g2_1", "f9", "g2_2" }, MasterAudio.Played);
        Assert.Equal("f1", SoundManager.GetFruitSoundId("Apple green"));
        // Fruit ids are matched case-sensitively: "kiwi" finds no sound and gives an empty id.
        Assert.Equal("", SoundManager.GetFruitSoundId("kiwi"));
        SoundManager.PlayBtnClick();
        Assert.Equal("ItemTap", MasterAudio.Played.Last());
        // A new explanation mid-sequence ends the last one: its later clips never play.
        SoundManager.PlayCountingExplanation(caller, 3);
        Engine.RunSeconds(1.2f);
        SoundManager.PlayStikerExplanation();
        Engine.RunSeconds(2.2f);
        // Skip(4) passes over g2_1, f9, g2_2 and ItemTap. The counting sequence played g6 and d_3
        // before the sticker explanation's g4 cut it off, so its g6_1 never plays.
        Assert.Equal(new[] { "g6", "d_3", "g4" }, MasterAudio.Played.Skip(4));

        // Each check call reads its flag from GameData and mutes only its own bus: voice for
        // voiceEnabled, SFX for soundEnabled.
        GameData.Instance.voiceEnabled = false;
        SoundManager.checkVoiceEnabled();
        SoundManager.checkSoundEnabled();
        Assert.True(MasterAudio.IsBusMuted("voice"));
        Assert.False(MasterAudio.IsBusMuted("SFX"));
        GameData.Instance.voiceEnabled = true;
        GameData.Instance.soundEnabled = false;
        SoundManager.checkVoiceEnabled();
        SoundManager.checkSoundEnabled();
        Assert.False(MasterAudio.IsBusMuted("voice"));
        Assert.True(MasterAudio.IsBusMuted("SFX"));
    }

    // ---------------- item databases ----------------
    [Fact]
    public void ItemDatabasesPickRandomItemsWithinTheirRules()
    {
        TestHost.Start("main_game");
        FruitsDatabase fruits = (FruitsDatabase)Resources.Load("FruitsDatabase");
        // Thirty rounds give the random picks room to break a rule.
        for (int i = 0; i < 30; i++)
        {
            Assert.Equal(0, fruits.getRandomMainItem().variant);
            FruitItem green = fruits.getRandomMainItem(ItemProperties.Color.GREEN);
            Assert.True(green.Color == ItemProperties.Color.GREEN && green.variant == 0, green.Texture.name);
            FruitItem grapes = fruits.getRandomSecondaryItemVariant("Grapes");
            Assert.True(grapes.Id == "Grapes" && grapes.variant != 0);
        }
        HashSet<string> allButKiwi = new HashSet<string>(fruits.fruitsDb.Select(f => f.Id).Where(id => id != "Kiwi"));
        // The set names ids to leave out, so excluding every fruit but Kiwi forces Kiwi.
        Assert.Equal("Kiwi", fruits.getRandomMainItem(allButKiwi).Id);

        FiguresDatabase figures = ScriptableObject.CreateInstance<FiguresDatabase>();
        Scenes.Set(figures, "figuresDb", new List<BaseItem> { new BaseItem { Id = "CIRCLE" }, new BaseItem { Id = "SQUARE" }, new BaseItem { Id = "HEART" } });
        // Here the set holds indices: excluding 0 and 1 of three items leaves HEART.
        Assert.Equal("HEART", figures.getRandomItem(new HashSet<int> { 0, 1 }).Id);
        Dictionary<ItemProperties.Color, int> colors = new Dictionary<ItemProperties.Color, int> { { ItemProperties.Color.ORANGE, 2 } };
        Assert.Equal(ItemProperties.Color.ORANGE, fruits.getRandomColor(colors.Keys));

        Assert.Equal((Color)new Color32(255, 140, 0, 255), ItemProperties.Color.ORANGE.EngineColor());
        Assert.Equal((Color)new Color32(128, 0, 128, 255), ItemProperties.Color.PURPLE.EngineColor());
        Assert.Equal(Color.green, ItemProperties.Color.GREEN.EngineColor());
        // A value outside the enum maps to white.
        Assert.Equal(Color.white, ((ItemProperties.Color)99).EngineColor());
    }
}
