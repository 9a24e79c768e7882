/*
 * Drives one game per test through Play: each test starts a fresh game in its own data folder,
 * changes PlayerInfo or an area's UpgradeInfo directly or sends typed click, touch and wait
 * commands, and then reads back texts, active states and components found by path, along with the
 * printed [Ad], [Sound], [Message] and [Vibrate] lines. Effects that follow an ad's end, a panel
 * closing or a timer are checked only after a wait command has moved game time on. Play.Extra
 * separates gold that did not come from sales, so ad and offline rewards can be checked as exact
 * sums. Away and Restart end the game with Application.Quit and start a new Play on the same
 * folder, which is how saving, loading and offline time are exercised. The tests share static
 * state such as DataClassHandler<PlayerInfo>.data, the singletons and Console output, which is why
 * Play.cs turns off parallel runs.
 */
using System;
using System.IO;
using Qarth;
using SydaTia.Game;
using SydaTia.Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SydaTia.Tests
{
    /// <summary>
    /// One short test for each thing the game does, through the host example's start and commands.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// A fresh save has only area 0 unlocked: Field0 grows its Grass, Field1's crop root is
        /// hidden, and the list labels Field0 with its level and Field4 as locked.
        /// </summary>
        [Fact]
        public void Start_builds_the_farm_and_opens_the_world_and_gaming_panels()
        {
            using var play = new Play();
            Assert.True(play.Active("UIRoot/WorldUIPanel"));
            Assert.True(play.Active("UIRoot/GamingPanel"));
            Assert.True(play.Active("GamePlayRoot/LevelControl/m_InitPosition/TotalFarmField/Field0/m_CropRoot/Grass"));
            Assert.False(play.Active("TotalFarmField/Field1/m_CropRoot"));
            Assert.Equal("Lv.1", play.Text("m_ListView/Field0/m_LevelText"));
            Assert.Equal("lock", play.Text("m_ListView/Field4/m_LevelText"));
        }

        [Fact]
        public void Hud_follows_coins_level_and_exp()
        {
            using var play = new Play();
            // 1500 gold is printed in short form as 1.5K.
            play.Data.AddGoldCount(1500);
            Assert.Equal("1.5K", play.Text("GamingPanel/m_CoinsText"));
            Assert.Equal("0", play.Text("GamingPanel/m_DiamondText"));
            // The level-up test needs 200 exp to fill level 1, so 100 exp reads as 100 / 200 =
            // 0.5; the bar is read only after 1.1 seconds of game time.
            play.Data.AddExp(100);
            play.Do("wait 1.1");
            Assert.Equal(0.5f, play.Get<Image>("GamingPanel/m_ProgressBar").fillAmount, 2);
            play.Data.AddLevel(1, 1);
            Assert.Equal("2", play.Text("GamingPanel/m_LevelText"));
        }

        [Fact]
        public void Gold_upgrades_the_chosen_area_and_the_button_is_off_while_gold_is_short()
        {
            using var play = new Play();
            // With no gold the upgrade button is off, so the host's click reports it as inactive
            // or disabled instead of clicking.
            Assert.Contains("is inactive or disabled", play.Do("click GamingPanel/m_UpgradeGarssBtn"));
            // The level 1 to 2 upgrade costs exactly 60, since gold goes back to 0, and the next
            // cost shown is 120; the save test spends the same 60 out of 100 and keeps 40.
            play.Data.AddGoldCount(60);
            play.Do("click GamingPanel/m_UpgradeGarssBtn");
            Assert.Equal(2, play.Area(0).GetItemLevel());
            Assert.Equal("0", play.Text("GamingPanel/m_CoinsText"));
            Assert.Equal("Lv.2", play.Text("GamingPanel/m_UpgradeLevelText"));
            Assert.Equal("120", play.Text("GamingPanel/m_UpgradeText"));
        }

        [Fact]
        public void A_rewarded_ad_upgrades_the_chosen_area_by_three_levels_once_it_ends()
        {
            using var play = new Play();
            // The reward is not paid at the click: the level stays 1 until a 0.1-second wait lets
            // the ad end, and then it is 1 + 3 = 4, with the area list following.
            Assert.Contains("[Ad] Reward0 shown (LandUpgradex3_0)", play.Do("click GamingPanel/m_UpgradeGarssBtnAD"));
            Assert.Equal(1, play.Area(0).GetItemLevel());
            play.Do("wait 0.1");
            Assert.Equal(4, play.Area(0).GetItemLevel());
            Assert.Equal("Lv.4", play.Text("m_ListView/Field0/m_LevelText"));
        }

        [Fact]
        public void Tabs_and_arrows_switch_the_area_camera_rows_and_highlight()
        {
            using var play = new Play();
            // The left arrow is hidden while area 0, the first area, is chosen.
            Assert.False(play.Active("GamingPanel/m_LeftBtn"));
            // One second passes after the tab click before the camera is read, so its x has
            // reached -44.77; area 2 is still locked, so the lock root shows.
            play.Do("click m_ListView/Field2/m_ChooseButton", "wait 1");
            Assert.Equal("Corn", play.Text("GamingPanel/m_UpgradeName"));
            Assert.True(play.Active("m_ListView/Field2/m_ChooseButtonCircle"));
            Assert.False(play.Active("m_ListView/Field0/m_ChooseButtonCircle"));
            Assert.Equal(-44.77f, play.Get<Transform>("CameraControl/Camera").localPosition.x, 2);
            Assert.True(play.Active("m_UpgradeRoot/m_LockRoot"));
            // Two right-arrow clicks go from area 2 to area 4, whose crop is Fish; the right arrow
            // hides there, as the left one does at area 0.
            play.Do("click GamingPanel/m_RightBtn", "click GamingPanel/m_RightBtn");
            Assert.Equal("Fish", play.Text("GamingPanel/m_UpgradeName"));
            Assert.False(play.Active("GamingPanel/m_RightBtn"));
            Assert.Equal("768/s", Row(play, 3));

            // Area 1 is unlocked on the data and raised to level 1 + 9 = 10, and choosing it shows
            // 64K as its upgrade text.
            play.Area(1).UnLock();
            play.Area(1).AddItemLevel(9);
            play.Do("click m_ListView/Field1/m_ChooseButton");
            Assert.Equal("64K", play.Text("GamingPanel/m_UpgradeText"));
        }

        // A column of the chosen area's property row (0 value, 1 grow time, 2 speed, 3 profit).
        internal static string Row(Play play, int index, string column = "m_PropertyNow")
        {
            // The row is picked by its child index under m_InitContent and the column by child
            // name, so the four rows must stay in that child order.
            return play.Get<Transform>("m_InitContent").GetChild(index).Find(column).GetComponent<Text>().text;
        }

        [Fact]
        public void Areas_unlock_by_level_or_by_watching_their_ads()
        {
            using var play = new Play();
            // 200 exp opens the level-up page, and collecting it gives level 2, which unlocks area
            // 1 with its Watermelon crop at Lv.1.
            play.Data.AddExp(200);
            play.Do("click m_PopPage/m_CollectBtn");
            Assert.True(play.Area(1).m_IsUnLock);
            Assert.True(play.Active("TotalFarmField/Field1/m_CropRoot/Watermelon"));
            Assert.Equal("Lv.1", play.Text("m_ListView/Field1/m_LevelText"));

            play.Do("click m_ListView/Field2/m_ChooseButton");
            // Area 2 needs two ad views, shown as a rich-text count of 2.
            Assert.Equal("Left <color=#FF0F0FFF><size=60>2</size></color>", play.Text("m_LockRoot/m_ADTimesText"));
            GameObject upgradeRoot = Program.Find("GamingPanel/m_UpgradeRoot").gameObject;
            upgradeRoot.SetActive(false);
            upgradeRoot.SetActive(true);
            // Each ad click needs a short wait before m_ADTimes counts it; after the second view
            // the area unlocks, the unlock main level moves to 3, the lock root hides and Corn
            // appears.
            play.Do("click m_LockRoot/m_UnlcokADBtn", "wait 0.1");
            Assert.Equal(1, play.Area(2).m_ADTimes);
            play.Do("click m_LockRoot/m_UnlcokADBtn", "wait 0.1");
            Assert.True(play.Area(2).m_IsUnLock);
            Assert.Equal(3, play.Data.GetUnlockMainLevel());
            Assert.False(play.Active("m_UpgradeRoot/m_LockRoot"));
            Assert.True(play.Active("TotalFarmField/Field2/m_CropRoot/Corn"));
        }

        [Fact]
        public void Rebirth_at_the_top_level_through_the_evolve_panel()
        {
            using var play = new Play();
            // Rebirth is offered once the area reaches 1 + 9 = 10.
            play.Area(0).AddItemLevel(9);
            play.Do("click GamingPanel/m_RebornBtn");
            Assert.True(play.Active("EvolvePanel/m_StarsImgs0"));
            Assert.False(play.Active("EvolvePanel/m_StarsImgs1"));
            // The evolve panel shows 135 now and 540 after rebirth, four times as much; RuleTests
            // reads 2.16K/s after two rebirths, which is 135 × 16.
            Assert.Equal("135", play.Text("EvolvePanel/m_GrassValueLast"));
            Assert.Equal("540", play.Text("EvolvePanel/m_GrassValueNext"));
            // Watching the ad resets the area to level 1, counts one rebirth, destroys the panel
            // so that Find gives null, and lights the second star on the gaming panel.
            play.Do("click EvolvePanel/m_ADBtn", "wait 0.5");
            Assert.Equal(1, play.Area(0).m_RebornTimes);
            Assert.Equal(1, play.Area(0).GetItemLevel());
            Assert.Null(Program.Find("UIRoot/EvolvePanel"));
            Assert.Equal("12/s", Row(play, 3));
            Assert.True(play.Active("GamingPanel/m_StarImgs1"));
        }

        [Fact]
        public void Level_up_collects_once_or_five_times_through_an_ad()
        {
            using var play = new Play();
            // 200 exp opens the level-up pop page offering 100 gold; collecting it gives level 2
            // and exactly 100 gold.
            play.Data.AddExp(200);
            Assert.True(play.Active("GamingPanel/m_PopPage"));
            Assert.Equal("+ 100", play.Text("m_PopPage/m_CoinText"));
            play.Do("click m_PopPage/m_CollectBtn", "wait 0.5");
            Assert.Equal(2, play.Data.m_Level);
            Assert.Equal("100", play.Data.GetGoldCount().ToString());
            Assert.False(play.Active("GamingPanel/m_PopPage"));

            // 500 more exp opens the page again; the five-times button pays only once the ad ends,
            // 0.1 s later: 1250 gold, shown again as 1.25K in the redouble panel, so the total is
            // 100 + 1250 = 1350.
            play.Data.AddExp(500);
            play.Do("click m_PopPage/m_AdCollectBtn");
            Assert.Equal(2, play.Data.m_Level);
            play.Do("wait 0.1");
            Assert.Equal("1.25K", play.Text("ReDoublePanel/m_ADOfflineGlodText"));
            Assert.Equal(3, play.Data.m_Level);
            Assert.Equal("1350", play.Data.GetGoldCount().ToString());
        }

        [Fact]
        public void Truck_and_sell_truck_upgrade_in_their_panel()
        {
            using var play = new Play();
            // 300 gold covers exactly two upgrades of 150 each, first the truck (RuleTests shows
            // its first cost as 150) and then the sell truck, leaving 0.
            play.Data.AddGoldCount(300);
            play.Do("click GamingPanel/m_TruckBtn");
            Assert.Equal("50/s", play.Text("TrunckUpGradePanel/m_Items0/m_PropertyNow"));
            Assert.Equal("100/s", play.Text("TrunckUpGradePanel/m_Items0/m_PropertyNext"));
            play.Do("click TrunckUpGradePanel/m_UpgradeBtn");
            Assert.Equal(2, play.Data.GetTruckLevel());
            Assert.Equal("Lv.2", play.Text("GamingPanel/m_TruckLevelText"));
            // The truck panel is closed and 0.5 s allowed to pass before the sell-truck button
            // opens it again for the second upgrade.
            play.Do("click TrunckUpGradePanel/m_CloseBtn", "wait 0.5", "click GamingPanel/m_TruckSellUpBtn", "click TrunckUpGradePanel/m_UpgradeBtn");
            Assert.Equal(2, play.Data.GetSellTruckLevel());
            Assert.Equal("0", play.Data.GetGoldCount().ToString());
            Assert.Equal("Level 2", play.Text("m_transPort/m_transportLevelText"));
        }

        [Fact]
        public void Stock_grows_each_second_and_the_truck_sells_it_for_gold_and_exp()
        {
            using var play = new Play();
            // After 1.05 s the stock has grown to 3.
            play.Do("wait 1.05");
            Assert.Equal("3", play.Data.GetTruckCount().ToString());
            // Ten seconds later exp above 0 shows that a load has been sold, Extra of 0 shows that
            // all gold came from sales, and the HUD matches the gold count.
            play.Do("wait 10");
            Assert.True(play.Data.m_Exp > 0);
            Assert.Equal(0, play.Extra);
            Assert.Equal(play.Data.GetGoldCount().ToString(), play.Text("GamingPanel/m_CoinsText"));
        }

        [Fact]
        public void Offline_reward_after_180_seconds_away_is_collected_or_doubled_by_ad()
        {
            using var first = new Play();
            using var play = Away(first, 13 * 3600);
            // 13 hours away are counted as 12:00:00, so offline time stops at 12 hours; 86.4K is
            // 43,200 s at 2 per second, and the ad offer doubles it to 172.8K.
            Assert.Equal("+86.4K", play.Text("OfflinePanel/m_OfflineGlodText"));
            Assert.Equal("+172.8K", play.Text("OfflinePanel/m_ADOfflineGlodText"));
            Assert.Contains("12:00:00", play.Text("OfflinePanel/m_OfflineTimeText"));
            play.Do("click OfflinePanel/m_ADBtn", "wait 0.5");
            // After the ad, Extra is exactly 172800 and the redouble panel offers 86.4K on top.
            Assert.Equal(172800, play.Extra);
            Assert.Equal("86.4K", play.Text("ReDoublePanel/m_ADOfflineGlodText"));
            Assert.Null(Program.Find("UIRoot/OfflinePanel"));

            // A start 170 s after the last quit, under the 180 s of the test name, shows no
            // offline panel.
            using var again = Away(play, 170);
            Assert.Null(Program.Find("UIRoot/OfflinePanel"));
        }

        // Quits, moves the saved leave time back by the given seconds and starts again.
        internal static Play Away(Play play, long seconds)
        {
            Application.Quit();
            Host.Reset();
            // The data path is set back to the old folder before the save is read and edited, so
            // the shifted leave time is written where the next Play loads it.
            Application.persistentDataPath = play.Dir;
            DataClassHandler<PlayerInfo>.data.m_LeaveTime -= seconds;
            DataClassHandler<PlayerInfo>.Save();
            return new Play(play.Dir);
        }

        [Fact]
        public void Redouble_panel_pays_the_amount_again_for_an_ad()
        {
            using var play = new Play();
            // The panel is opened directly with 500 gold and the name Test, which appears in the
            // ad placement ReDouble_Test.
            TMonoSingleton<UIShowControl>.S.ShowRedoublePanel(new BigInteger(500), "Test");
            // With Reward0 not ready the click only prints a message and the panel stays open.
            AdsMgr.S.GetAdInterface("Reward0").isAdReady = false;
            Assert.Contains("[Message] AD is not ready", play.Do("click ReDoublePanel/m_ADBtn", "wait 0.5"));
            Assert.True(play.Active("UIRoot/ReDoublePanel"));
            AdsMgr.S.GetAdInterface("Reward0").isAdReady = true;
            Assert.Contains("[Ad] Reward0 shown (ReDouble_Test)", play.Do("click ReDoublePanel/m_ADBtn"));
            play.Do("wait 0.5");
            Assert.Equal(500, play.Extra);
            Assert.Null(Program.Find("UIRoot/ReDoublePanel"));
        }

        [Fact]
        public void Bonus_money_appears_and_is_claimed_by_ad()
        {
            using var play = new Play();
            // The bonus button shows up within 180 seconds offering 1.92K; claiming it pays 1920
            // once the ad ends, hides the button and opens the redouble panel, and the button
            // comes back within another 180 s.
            play.WaitFor("GamingPanel/m_BonusMoney", 180);
            Assert.Equal("+ 1.92K", play.Text("m_BonusMoney/m_BonusText"));
            play.Do("click GamingPanel/m_BonusMoney", "wait 0.1");
            Assert.Equal(1920, play.Extra);
            Assert.False(play.Active("GamingPanel/m_BonusMoney"));
            Assert.True(play.Active("UIRoot/ReDoublePanel"));
            play.WaitFor("GamingPanel/m_BonusMoney", 180);
        }

        [Fact]
        public void Bonus_bird_flies_its_path_and_pays_480_times_the_rate_when_tapped()
        {
            using var play = new Play();
            // The bird appears within 121 s, and 0.1 s later its x is no longer 15.2325; tapping
            // it shows the BonusEarn ad and, after another 0.1 s, pays 1920 and hides the bird.
            play.WaitFor("BirdBouns", 121);
            play.Do("wait 0.1");
            Assert.NotEqual(15.2325f, play.Get<Transform>("BirdBouns").position.x);
            Assert.Contains("[Ad] BonusEarn shown (BounsReward)", play.Do("click BirdBouns/m_BirdBtn"));
            play.Do("wait 0.1");
            Assert.Equal(1920, play.Extra);
            Assert.False(play.Active("BirdBouns"));
        }

        [Fact]
        public void The_blade_cuts_crops_that_grow_back_bursts_mushrooms_and_the_pond_spawns_fish()
        {
            using var play = new Play();
            // A grass cut plays CutGrass with no vibration, and the grass grows back within 5.1 s.
            string cut = play.Do("touch KnifeNood Field0/m_CropRoot/Grass");
            Assert.Contains("[Sound] CutGrass", cut);
            Assert.DoesNotContain("[Vibrate]", cut);
            Assert.False(play.Active("Field0/m_CropRoot/Grass"));
            play.Do("wait 5.1");
            Assert.True(play.Active("Field0/m_CropRoot/Grass"));

            // Areas 1, 3 and 4 are unlocked directly on the data, with no level or ad; a
            // watermelon cut vibrates for 20 ms.
            play.Area(1).UnLock();
            Assert.Contains("[Vibrate] 20ms", play.Do("touch KnifeNood Field1/m_CropRoot/Watermelon"));
            play.Area(3).UnLock();
            Assert.Contains("[Sound] CutMushRoom", play.Do("touch KnifeNood Field3/m_CropRoot/Mushroom"));
            // A cut mushroom drops to y = -50 with a PurpleExplosion and is back at 0 after 10.5
            // s, by which time area 4 shows its Fish.
            Assert.Equal(-50f, play.Get<Transform>("Field3/m_CropRoot/Mushroom").localPosition.y);
            Assert.True(play.Active("PurpleExplosion"));
            play.Area(4).UnLock();
            play.Do("wait 10.5");
            Assert.Equal(0f, play.Get<Transform>("Field3/m_CropRoot/Mushroom").localPosition.y, 2);
            Assert.True(play.Active("Field4/m_CropRoot/Fish"));
        }

        [Fact]
        public void The_audio_button_turns_sound_off_and_on_with_its_sprite()
        {
            using var play = new Play();
            // The click sound follows the setting from before the toggle: turning sound off still
            // plays LevelUp, while both the ad-upgrade click made while off and the click that
            // turns sound back on play nothing; the sprite switches between AudioOff and AudioOn.
            Assert.Contains("[Sound] LevelUp", play.Do("click GamingPanel/m_AudioBtn"));
            Assert.Equal("AudioOff", play.Get<Image>("GamingPanel/m_AudioBtn").sprite.name);
            Assert.DoesNotContain("[Sound]", play.Do("click GamingPanel/m_UpgradeGarssBtnAD", "click GamingPanel/m_AudioBtn"));
            Assert.Equal("AudioOn", play.Get<Image>("GamingPanel/m_AudioBtn").sprite.name);
        }

        [Fact]
        public void No_ads_purchase_answers_unpaid_and_the_game_says_so()
        {
            using var play = new Play();
            string said = play.Do("click GamingPanel/m_NoADsBtn");
            Assert.Contains("[Purchase] NoAds", said);
            Assert.Contains("[Message] Purchase failed", said);
            Assert.False(play.Data.m_NoAds);
            TMonoSingleton<PurchaseMgr>.S.AnswerPaid = true;
            play.Do("click GamingPanel/m_NoADsBtn");
            Assert.True(play.Data.m_NoAds);
        }

        [Fact]
        public void Progress_is_saved_on_quit_and_loaded_on_the_next_start()
        {
            using var first = new Play();
            first.Data.AddGoldCount(100);
            // 100 gold less the 60 upgrade leaves 40; after Restart both Lv.2 and the 40 coins are
            // loaded back from PlayerInfo.json in the same folder.
            first.Do("click GamingPanel/m_UpgradeGarssBtn");
            using var play = first.Restart();
            Assert.Equal("Lv.2", play.Text("m_ListView/Field0/m_LevelText"));
            Assert.Equal("40", play.Text("GamingPanel/m_CoinsText"));
            Assert.True(File.Exists(Path.Combine(play.Dir, "PlayerInfo.json")));
        }

        [Fact]
        public void Offline_rate_rises_when_an_area_is_upgraded()
        {
            using var first = new Play();
            // With truck and sell truck at level 2, 12 hours pay 86.4K at area level 1 (2 per
            // second) and 216K after three more levels (5 per second).
            first.Data.AddTruckLevel(1);
            first.Data.AddSellTruckLevel(1);
            using var before = Away(first, 13 * 3600);
            Assert.Equal("+86.4K", before.Text("OfflinePanel/m_OfflineGlodText"));
            before.Area(0).AddItemLevel(3);
            using var after = Away(before, 13 * 3600);
            Assert.Equal("+216K", after.Text("OfflinePanel/m_OfflineGlodText"));
        }
    }
}
