/*
 * Checks the limits and refusals behind the flows in JobTests: the level and rebirth caps, the
 * order in which areas unlock and offer ads, truck costs and load capacity, when interstitials
 * show, the cut-sound cool-down, the bonus timeout and the single offline payout. Each test uses
 * the same Play driver, often setting PlayerInfo or UpgradeInfo directly to reach a state, and
 * reuses JobTests.Row and JobTests.Away for property rows and time away.
 */
using System.Text.RegularExpressions;
using Qarth;
using SydaTia.Game;
using Xunit;

namespace SydaTia.Tests
{
    /// <summary>
    /// The rules, branches and refusals that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void Area_levels_stop_at_the_last_row_where_rebirth_takes_over_until_its_limit()
        {
            using var play = new Play();
            // AddItemLevel(20) stops at level 10, the last row: both upgrade buttons hide, rebirth
            // shows and the next profit reads Max.
            play.Area(0).AddItemLevel(20);
            Assert.Equal(10, play.Area(0).GetItemLevel());
            Assert.False(play.Active("GamingPanel/m_UpgradeGarssBtn"));
            Assert.False(play.Active("GamingPanel/m_UpgradeGarssBtnAD"));
            Assert.True(play.Active("GamingPanel/m_RebornBtn"));
            Assert.Equal("Max", JobTests.Row(play, 3, "m_PropertyNext"));

            // With two rebirths added and the level pushed to 10 again, rebirth is at its limit:
            // the button hides, Max shows, the third star lights, and the profit of 2.16K/s is 135
            // × 4 × 4 from the evolve values in JobTests.
            play.Area(0).AddReborn(2);
            play.Area(0).AddItemLevel(9);
            Assert.False(play.Active("GamingPanel/m_RebornBtn"));
            Assert.True(play.Active("GamingPanel/m_RebornMaxText"));
            Assert.Equal("Max", play.Text("GamingPanel/m_RebornText"));
            Assert.True(play.Active("GamingPanel/m_StarImgs2"));
            Assert.Equal("2.16K/s", JobTests.Row(play, 3));
        }

        [Fact]
        public void Areas_unlock_in_order_and_an_area_offers_its_ads_only_after_the_one_before()
        {
            using var play = new Play();
            // While area 1 is locked, area 2 shows its lock mask and no ad button.
            play.Do("click m_ListView/Field2/m_ChooseButton");
            Assert.True(play.Active("m_LockRoot/m_LockMask"));
            Assert.False(play.Active("m_LockRoot/m_UnlcokADBtn"));

            // AddLevel(2, 1) from level 1 reaches level 3, which unlocks areas 1 and 2 but not 3;
            // area 3 then drops its mask, since the area before it is open, and names level 4.
            play.Data.AddLevel(2, 1);
            Assert.True(play.Area(1).m_IsUnLock);
            Assert.True(play.Area(2).m_IsUnLock);
            Assert.False(play.Area(3).m_IsUnLock);
            Assert.Equal(3, play.Data.GetUnlockMainLevel());
            Assert.False(play.Active("m_UpgradeRoot/m_LockRoot"));
            play.Do("click m_ListView/Field3/m_ChooseButton");
            Assert.False(play.Active("m_LockRoot/m_LockMask"));
            Assert.Equal("Unlock at Level4", play.Text("m_LockRoot/m_UnlockText"));
        }

        [Fact]
        public void Truck_panel_refuses_short_gold_and_shows_max_at_the_last_level()
        {
            using var play = new Play();
            play.Do("click GamingPanel/m_TruckBtn");
            // With no gold the click prints NOT ENOUGH GOLD, the level stays 1 and the cost stays
            // 150.
            Assert.Contains("[Message] NOT ENOUGH GOLD", play.Do("click TrunckUpGradePanel/m_UpgradeBtn"));
            Assert.Equal(1, play.Data.GetTruckLevel());
            Assert.Equal("150", play.Text("TrunckUpGradePanel/m_CostText"));

            play.Data.AddGoldCount(100000);
            // Four upgrades take the truck from level 1 to 5 and the fifth click, at Max, spends
            // nothing: 100000 - 95950 = 4050 for the four.
            play.Do("click TrunckUpGradePanel/m_UpgradeBtn", "click TrunckUpGradePanel/m_UpgradeBtn", "click TrunckUpGradePanel/m_UpgradeBtn", "click TrunckUpGradePanel/m_UpgradeBtn", "click TrunckUpGradePanel/m_UpgradeBtn");
            Assert.Equal(5, play.Data.GetTruckLevel());
            Assert.Equal("Max", play.Text("TrunckUpGradePanel/m_CostText"));
            Assert.Equal("Max", play.Text("TrunckUpGradePanel/m_Items0/m_PropertyNext"));
            Assert.Equal("95950", play.Data.GetGoldCount().ToString());
        }

        [Fact]
        public void A_truck_load_is_capped_by_the_sell_truck_capacity()
        {
            using var play = new Play();
            // 1000 stock fills one load to 100/100 within 4.5 s and the rest stays in stock; 2 s
            // later that load has sold for 100 gold.
            play.Data.AddTruckCount(1000);
            play.Do("wait 4.5");
            Assert.Equal("100/100", play.Text("m_transPort/m_transportMoneyText"));
            Assert.True(play.Data.GetTruckCount() < new BigInteger(1000));
            play.Do("wait 2");
            Assert.Equal("100", play.Data.GetGoldCount().ToString());

            // Stock that grows while the truck loads stays in the warehouse once it is full.
            using var growing = new Play();
            growing.Data.AddTruckCount(60);
            growing.Do("wait 2.5");
            growing.Data.AddTruckCount(100);
            growing.Do("wait 1");
            Assert.Equal("100/100", growing.Text("m_transPort/m_transportMoneyText"));

            // A sell truck upgraded while a full load waits takes no more than the stock.
            using var upgraded = new Play();
            upgraded.Data.AddTruckCount(120);
            upgraded.Data.AddGoldCount(150);
            // The 3 s wait lets a full load of 100 wait on the truck, and the 150 gold pays the
            // sell-truck upgrade; 1.5 s later all 120 have left the stock.
            upgraded.Do("wait 3", "click GamingPanel/m_TruckSellUpBtn", "click TrunckUpGradePanel/m_UpgradeBtn", "wait 1.5");
            Assert.Equal("0", upgraded.Data.GetTruckCount().ToString());
        }

        [Fact]
        public void Level_up_shows_an_interstitial_from_level_4_unless_no_ads_was_bought()
        {
            using var play = new Play();
            play.Data.AddExp(200);
            // Collecting at level 2 shows no ad; AddLevel then gives level 3, and 1200 exp reaches
            // level 4, where collecting shows Inter0.
            Assert.DoesNotContain("[Ad]", play.Do("click m_PopPage/m_CollectBtn", "wait 0.5"));
            play.Data.AddLevel(1, 1);
            play.Data.AddExp(1200);
            Assert.Contains("[Ad] Inter0 shown (InterFace)", play.Do("click m_PopPage/m_CollectBtn", "wait 0.5"));
            // With m_NoAds set, 2500 exp reaches level 5 and no ad line is printed.
            play.Data.m_NoAds = true;
            play.Data.AddExp(2500);
            string said = play.Do("click m_PopPage/m_CollectBtn", "wait 0.5");
            Assert.Equal(5, play.Data.m_Level);
            Assert.DoesNotContain("[Ad]", said);
        }

        [Fact]
        public void Cut_sounds_keep_their_cool_down_and_vibration_follows_the_sound_setting()
        {
            using var play = new Play();
            SoundControl sound = TMonoSingleton<SoundControl>.S;
            // Do with no commands only clears what has been printed so far.
            play.Do();
            sound.PlayCutWaterMelon();
            sound.PlayCutWaterMelon();
            string twice = play.Do();
            // Two cuts at once give one CutWaterMelon but two vibrations, so the cool-down holds
            // back only the sound; after 0.25 s the sound plays again.
            Assert.Single(Regex.Matches(twice, "CutWaterMelon"));
            Assert.Equal(2, Regex.Matches(twice, "Vibrate").Count);
            play.Do("wait 0.25");
            sound.PlayCutWaterMelon();
            Assert.Contains("[Sound] CutWaterMelon", play.Do());
            // With sound off, a corn cut prints no vibration either.
            TMonoSingleton<AudioMgr>.S.isSoundEnable = false;
            sound.PlayCutCorn();
            Assert.DoesNotContain("[Vibrate]", play.Do());
        }

        [Fact]
        public void Unclaimed_bonus_money_hides_after_30_seconds()
        {
            using var play = new Play();
            play.WaitFor("GamingPanel/m_BonusMoney", 180);
            // Left unclaimed for 31 s after it shows, the bonus hides and pays nothing, so Extra
            // stays 0.
            play.Do("wait 31");
            Assert.False(play.Active("GamingPanel/m_BonusMoney"));
            Assert.Equal(0, play.Extra);
        }

        [Fact]
        public void Closing_the_offline_panel_pays_the_single_amount()
        {
            using var first = new Play();
            using var play = JobTests.Away(first, 13 * 3600);
            // Closing the panel instead of watching the ad pays the single 86400 and destroys the
            // panel.
            play.Do("click OfflinePanel/m_CloseBtn", "wait 0.5");
            Assert.Equal(86400, play.Extra);
            Assert.Null(SydaTia.Start.Program.Find("UIRoot/OfflinePanel"));
        }
    }
}
