using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    /// <summary>
    /// The six powers (boosts) in a level started from the map, buying them with coins, and their unlock
    /// and rank-up. Tile types are drawn at random; the checks rest on the grids' shapes: line_dim-4
    /// (markers 11, 12: four in a row, x1 locked, the two ends always match), bridge12 (marker 20: two
    /// rows of six) and cube_dim-2 (marker 29: 2 x 2 x 2).
    /// </summary>
    public class BoostsTests
    {
        static readonly string[] Keys = { "help_boost", "freeze_boost", "destructive_boost", "multiplier_boost", "metamorphosis_boost", "bomb_boost" };

        // Saves past the tutorial with levels 1..completed done (3 stars each), 300 coins and more.
        static string Progress(int completed, string more = "")
        {
            string levels = string.Concat(Enumerable.Range(1, completed).Select(i => "\"Level " + i + ":completed:\":\"True\",\"Level " + i + ":stars:\":\"3\","));
            return "{" + levels + more + "\"ZeroFueLevelIsCompleted\":\"1\",\"isfirstload\":\"false\",\"userMoney\":\"300\"}";
        }

        // Two of each power: the level's panel then shows all six in the order they unlock, power id n in slot n.
        static string TwoOfEach() => string.Concat(Keys.Select(k => "\"" + k + "\":\"2\","));

        // Starts the level of a marker from the map.
        static string Play(int markerId) => "wait 8; click Marker(Clone)#" + markerId + "; wait 3; click levelInfoPlay; wait 2";

        // The tiles on a screen by name, and how many types their textures show (a locked tile's has no "b").
        static string[] Tiles(string screen) => Regex.Matches(screen, "^ *(x\\dy\\dz\\d) \\[texture=", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();

        static int Types(string screen) => Regex.Matches(screen, "^ *x\\dy\\dz\\d \\[texture=b?(\\d+)\\]", RegexOptions.Multiline).Select(m => m.Groups[1].Value).Distinct().Count();

        static string Saved(GameRun run, string key) => run.Saves.TryGetProperty(key, out JsonElement v) ? v.GetString() : null;

        // Each power at each rank of params/boosts, from its slot: screens before, 0.5 s and 4.5 s after the
        // click, then after two matches (on the line: the ends, then the middle) and 6 seconds later.
        [Theory]
        [InlineData(1, 1, 11)]
        [InlineData(2, 1, 12)]
        [InlineData(2, 1, 11)]
        [InlineData(2, 2, 11)]
        [InlineData(2, 3, 11)]
        [InlineData(2, 4, 11)]
        [InlineData(3, 1, 29)]
        [InlineData(3, 2, 29)]
        [InlineData(3, 3, 29)]
        [InlineData(3, 4, 29)]
        [InlineData(4, 1, 11)]
        [InlineData(4, 2, 11)]
        [InlineData(5, 1, 20)]
        [InlineData(6, 1, 20)]
        public void EachPowerActsOnTheGridAtItsRankAndItsCountGoesDownAndIsSaved(int id, int rank, int markerId)
        {
            string key = Keys[id - 1];
            using var run = new GameRun();
            run.Seed(Progress(markerId - 1, TwoOfEach() + "\"" + key + "actualRangKey\":\"" + rank + "\","), 1);
            var output = run.Play(Play(markerId) + "; screen; click BoostSlot" + id + "; wait 0.5; screen; wait 4; screen; "
                + Match("x0y0z0", "x3y0z0") + "; " + Match("x1y0z0", "x2y0z0") + "; screen; wait 6; screen");

            Assert.DoesNotContain("[exception]", output);
            Assert.Equal("1", Saved(run, key));
            string before = Screen(output, 0), acting = Screen(output, 1), after = Screen(output, 2), matched = Screen(output, 3), later = Screen(output, 4);
            switch (key + rank)
            {
                case "help_boost1":
                    // The two free tiles of one type: the ends of the line.
                    Assert.Equal(new[] { "x0y0z0", "x3y0z0" }, Regex.Matches(after, "^ *(x\\dy\\dz\\d) .*\\n *Hint\\(Clone\\)", RegexOptions.Multiline).Select(m => m.Groups[1].Value));
                    break;
                case "freeze_boost1":
                    // The level's timer (level 12) or moves (level 11) stop for the rank's 10 seconds while the
                    // freeze timer counts down.
                    Assert.Equal("00:06", Shown(after, "FreezeTimer"));
                    Assert.False(Has(later, "FreezeTimer"), later);
                    if (markerId == 12) Assert.Equal(Shown(acting, "Timer"), Shown(after, "Timer"));
                    if (markerId == 12) Assert.NotEqual(Shown(after, "Timer"), Shown(later, "Timer"));
                    // On the timed level (no moves counted) the matches clear the line for the next round's eight, and play goes on.
                    if (markerId == 12) Assert.True(Tiles(matched).Length == 8 && !Has(later, "LevelFailedAdditive(Clone)"), matched + later);
                    if (markerId == 11) Assert.Equal("24", Shown(matched, "Steps"));
                    break;
                case "freeze_boost2":
                    // The speed-match level no longer runs out (in 5 seconds) and moves are still counted.
                    Assert.Equal("2", Shown(later, "SpeedMatchLevel"));
                    Assert.Equal("22", Shown(later, "Steps"));
                    break;
                case "freeze_boost3":
                case "freeze_boost4":
                    // Speed-match (and at rank 4 multi-match) at their top level of 5.
                    Assert.Equal("5", Shown(after, "SpeedMatchLevel"));
                    Assert.Equal(rank == 4 ? "5" : "0", Shown(after, "MultiMatchLevel"));
                    break;
                case "destructive_boost1":
                case "destructive_boost2":
                case "destructive_boost3":
                case "destructive_boost4":
                    // A bolt takes a line of two, two bolts a side of four, a wave a layer of four, two waves all eight;
                    // the tiles score 10 each times their number.
                    string[] effects = { "LightningPrefab", "LightningX2Prefab2", "OneWavePrefab", "TwoWavePrefab1" };
                    int[] taken = { 2, 4, 4, 8 };
                    Assert.True(Has(acting, effects[rank - 1]), acting);
                    Assert.Equal(8, Tiles(before).Length);
                    Assert.Equal(rank == 4 ? 6 : 8 - taken[rank - 1], Tiles(after).Length);
                    Assert.Equal((taken[rank - 1] * taken[rank - 1] * 10).ToString(), Shown(after, "Scores"));
                    break;
                case "multiplier_boost1":
                case "multiplier_boost2":
                    // x2 speed-match (rank 1) or x2 multi-match (rank 2) for 15 seconds: a match then counts twice.
                    string indicator = rank == 1 ? "X2SpeedMatch" : "X2MultiMatch";
                    Assert.Equal("00:11", Shown(after, indicator + "Timer"));
                    if (rank == 1) Assert.Equal("2", Shown(matched, "SpeedMatchLevel"));
                    break;
                case "metamorphosis_boost1":
                    // The tiles are repainted into as many types as the rank's value (3).
                    Assert.Equal(12, Tiles(after).Length);
                    Assert.InRange(Types(after), 1, 3);
                    Assert.True(Types(after) < Types(before), before + after);
                    break;
                case "bomb_boost1":
                    // The blast of radius 1 takes the tiles around the fullest spot.
                    Assert.Equal(6, Tiles(after).Length);
                    Assert.True(Has(after, "x5y0z0") && Has(after, "x5y0z1"), after);
                    break;
            }
        }

        [Fact]
        public void AUsedPowerRecoversBeforeItCanBeUsedAgainAndOneWithNothingToChangeOpensTheCantUseWindow()
        {
            using var run = new GameRun();
            run.Seed(Progress(10, TwoOfEach()), 1);
            // Freeze I: used, clicked again while it recovers (10 s), used once more after; then the
            // metamorphosis on the two tiles left by a match.
            var output = run.Play(Play(11) + "; click BoostSlot2; wait 1; click BoostSlot2; wait 1; screen; wait 10; click BoostSlot2; wait 1; screen; "
                + Match("x0y0z0", "x3y0z0") + "; click BoostSlot5; wait 1; screen; click CantUseOk; wait 1; screen");

            Assert.DoesNotContain("[exception]", output);
            Assert.Equal("00:08", Shown(Screen(output, 0), "FreezeTimer"));
            string again = Screen(output, 1);
            Assert.Equal("00:09", Shown(again, "FreezeTimer"));
            Assert.False(Has(again, "BuyBoostsWindow(Clone)"), again);
            string cantUse = Screen(output, 2);
            Assert.Equal("Oops!", Shown(cantUse, "CantUseTag"));
            Assert.Equal("There are no tiles to change.", Shown(cantUse, "CantUseDescription"));
            Assert.Equal(new[] { "x1y0z0", "x2y0z0" }, Tiles(cantUse));
            Assert.False(Has(Screen(output, 3), "CantUsePower(Clone)"));
            // Two freezes used, the metamorphosis given back.
            Assert.Equal("0", Saved(run, "freeze_boost"));
            Assert.Equal("2", Saved(run, "metamorphosis_boost"));
        }

        // The Fuse config's offer for each power: one at its price, three at 10% off, and a bundle at 20% off
        // (two hints and one of the power, or with onePower three of the power alone).
        static string Offers(bool onePower = false) => new JsonObject
        {
            ["config"] = new JsonObject(Enumerable.Range(1, 6).Select(id => new KeyValuePair<string, JsonNode>(
                "sales_data_power" + id, "{\"powerUid\":" + id + ",\"packs\":[{\"count\":1,\"sale\":0},{\"count\":3,\"sale\":10}]," +
                "\"SpecialBundle\":{\"name\":{\"EN\":\"Power pack\"},\"sale\":20,\"powers\":" + (onePower ? "[{\"uid\":" + id + ",\"count\":3}]"
                    : "[{\"uid\":1,\"count\":2},{\"uid\":" + (id == 1 ? 3 : id) + ",\"count\":1}]") + "}}")))
        }.ToJsonString();

        [Fact]
        public void PowersAreBoughtWithCoinsInTheShopOrTheOfferAndTooFewCoinsOpenTheNoMoneyWindow()
        {
            // Freeze is unlocked with none left: its slot opens the shop; its row buys one (80 coins) and
            // uses it. The bomb (150) is more than the 20 coins left.
            using var shop = new GameRun();
            shop.Seed(Progress(10, "\"freeze_boostboostUnlockShow\":\"True\",").Replace("\"300\"", "\"100\""), 1);
            var output = shop.Play(Play(11) + "; click BoostSlot2; wait 1; screen; click BoostItem(Clone)#2; wait 1; screen; "
                + "click BoostsShopButton; wait 1; click BoostItem(Clone)#6; wait 1; screen");

            Assert.DoesNotContain("[exception]", output);
            string opened = Screen(output, 0);
            Assert.Equal("100", Shown(opened, "BoostsShopCoins"));
            Assert.Equal(new[] { "Hint", "Freeze I", "Destroyer I", "Multiplier I", "Metamorphosis I", "Bomb I" },
                Regex.Matches(opened, "BoostName \\[text=([^\\]]*)\\]").Select(m => m.Groups[1].Value));
            string freeze = opened.Split("BoostItem(Clone)").Single(item => item.Contains("[text=Freeze I]"));
            Assert.Equal("80", Shown(freeze, "BoostPriceLabel"));
            Assert.False(Has(freeze, "BoostCount"), freeze);
            string bought = Screen(output, 1);
            Assert.False(Has(bought, "BuyBoostsWindow(Clone)"), bought);
            Assert.Equal("00:09", Shown(bought, "FreezeTimer"));
            Assert.True(Has(Screen(output, 2), "NotMoneyWindow(Clone)"), Screen(output, 2));
            Assert.Equal("20", Saved(shop, "userMoney"));
            Assert.Equal("0", Saved(shop, "freeze_boost"));
            Assert.Null(Saved(shop, "bomb_boost"));

            // With the offers in the Fuse config the row opens the offer: three for 216 coins, one used at once.
            using var offer = new GameRun();
            offer.Seed(Progress(10, "\"freeze_boostboostUnlockShow\":\"True\","), 1);
            File.WriteAllText(Path.Combine(offer.DataFolder, "fuse.json"), Offers());
            output = offer.Play(Play(11) + "; click BoostSlot2; wait 1; click BoostItem(Clone)#2; wait 1; screen; click Pack(Clone)#2; wait 1; screen");

            Assert.DoesNotContain("[exception]", output);
            string offered = Screen(output, 0);
            Assert.Equal("Freeze I", Shown(offered, "SingleBoostName"));
            Assert.Equal(new[] { "1 80", "3 216" }, Regex.Matches(offered, "PackCount \\[text=(\\d+)\\]\\n *PackPrice \\[text=(\\d+)\\]")
                .Select(m => m.Groups[1].Value + " " + m.Groups[2].Value));
            Assert.Equal("-10%", Shown(offered, "PackSaleLabel"));
            Assert.Equal("Power pack", Shown(offered, "BundleName"));
            Assert.Equal("104", Shown(offered, "BundlePrice"));
            string used = Screen(output, 1);
            Assert.False(Has(used, "BuySingleBoostWindow(Clone)") || Has(used, "BuyBoostsWindow(Clone)"), used);
            Assert.Equal("00:09", Shown(used, "FreezeTimer"));
            Assert.Equal("84", Saved(offer, "userMoney"));
            Assert.Equal("2", Saved(offer, "freeze_boost"));

            // The next start's shop shows the coins and the two left.
            offer.Seed(offer.Saves.GetRawText(), 1);
            output = offer.Play(Play(11) + "; click BoostsShopButton; wait 1; screen");
            Assert.Equal("84", Shown(Screen(output, 0), "BoostsShopCoins"));
            Assert.Equal("2", Shown(Screen(output, 0).Split("BoostItem(Clone)").Single(item => item.Contains("[text=Freeze I]")), "BoostCount"));
        }

        [Fact]
        public void AnOfferWhoseBundleHoldsOnePowerShowsItAndItsPacksCanBeBought()
        {
            using var run = new GameRun();
            run.Seed(Progress(10, "\"freeze_boostboostUnlockShow\":\"True\","), 1);
            File.WriteAllText(Path.Combine(run.DataFolder, "fuse.json"), Offers(onePower: true));
            var output = run.Play(Play(11) + "; click BoostSlot2; wait 1; click BoostItem(Clone)#2; wait 1; screen; click Pack(Clone)#2; wait 1; screen");

            Assert.DoesNotContain("[exception]", output);
            Assert.Equal("3", Shown(Screen(output, 0), "BundleBoostCount"));
            Assert.Equal("00:09", Shown(Screen(output, 1), "FreezeTimer"));
            Assert.Equal("84", Saved(run, "userMoney"));
            Assert.Equal("2", Saved(run, "freeze_boost"));
        }

        [Fact]
        public void MetamorphosisLeavesAnEvenNumberOfTilesOfEachType()
        {
            // Pyramid10 (marker 22) dealt with random.seed=2.
            using var run = new GameRun();
            run.Seed(Progress(21, TwoOfEach()), 1);
            var output = run.Play(Play(22) + "; click BoostSlot5; wait 4.5; screen", "--set", "random.seed=2");

            Assert.DoesNotContain("[exception]", output);
            var counts = Regex.Matches(Screen(output, 0), "^ *x\\dy\\dz\\d \\[texture=([^\\]]*)\\]", RegexOptions.Multiline)
                .GroupBy(m => m.Groups[1].Value).ToDictionary(g => g.Key, g => g.Count());
            Assert.NotEmpty(counts);
            Assert.All(counts, c => Assert.True(c.Value % 2 == 0, string.Join(", ", counts.Select(t => t.Key + "x" + t.Value))));
        }

        [Fact]
        public void ReachingAPowersLevelUnlocksItOrRanksItUpWithItsWindowAndTheLevelGivesTwo()
        {
            // Level 6 newly open: metamorphosis unlocks; its level puts it first on the panel and gives two.
            using var run = new GameRun();
            run.Seed(Progress(5), 1);
            var output = run.Play("wait 8; screen; click OkButton; wait 1; click Marker(Clone)#6; wait 3; click levelInfoPlay; wait 3; screen");

            Assert.DoesNotContain("[exception]", output);
            string unlocked = Screen(output, 0);
            Assert.Equal("Metamorphosis I", Shown(unlocked, "BoostName"));
            Assert.Equal("New power unlocked!", Shown(unlocked, "Description"));
            Assert.Equal("boost5_1", Shown(Screen(output, 1), "BoostSlot1Icon", "mainTexture"));
            Assert.Equal("True", Saved(run, "metamorphosis_boostboostUnlockShow"));
            Assert.Equal("2", Saved(run, "metamorphosis_boost"));
            Assert.Equal("True", Saved(run, "metamorphosis_boostboostUnlockShowFue1"));

            // Level 8 newly open: the destroyer ranks up to II, saved; the next start shows no window again
            // and its slot the rank II icon; the level gives two more.
            using var rankUp = new GameRun();
            rankUp.Seed(Progress(7), 1);
            output = rankUp.Play("wait 8; screen");

            Assert.DoesNotContain("[exception]", output);
            string ranked = Screen(output, 0);
            Assert.True(Has(ranked, "BoostUpRangWindow(Clone)"), ranked);
            Assert.Equal("Destroyer II", Shown(ranked, "BoostName"));
            Assert.Equal("Your power got stronger!", Shown(ranked, "Description"));
            Assert.Equal("boost3_2", Shown(ranked, "Icon", "spriteName"));
            Assert.Equal("2", Saved(rankUp, "destructive_boostactualRangKey"));
            Assert.Equal("true", Saved(rankUp, "destructive_boostboostUpRangKey2"));

            rankUp.Seed("{\"destructive_boost\":\"1\"," + rankUp.Saves.GetRawText().Substring(1), 1);
            output = rankUp.Play("wait 8; screen; click Marker(Clone)#8; wait 3; click levelInfoPlay; wait 3; screen");
            Assert.False(Has(Screen(output, 0), "BoostUpRangWindow(Clone)"), Screen(output, 0));
            Assert.Equal("boost3_2", Shown(Screen(output, 1), "BoostSlot2Icon", "mainTexture"));
            Assert.Equal("3", Saved(rankUp, "destructive_boost"));
        }
    }
}
