/*
 * Drives the game through the Play helper. Each test loads a scene with its own temporary data
 * folder and plays it with text commands that run frames or act as the player. It then checks the
 * UI texts and game fields that should follow. Tests of saving load a second scene on
 * Application.dataPath, so the new scene reads what the last one wrote. Play.Load replaces
 * Play.scene, so later commands act on the new scene while older references still point at the old
 * objects.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job of shared/DESIGN.md, played as the player plays it where the player can.</summary>
public class JobTests
{
    [Fact]
    public void Start_shows_the_saved_coins_and_best()
    {
        var s = Play.Load();
        string save = Path.Combine(Application.dataPath, "Resources", "Bybin.txt");
        // Another text file beside the save doesn't stand in for it.
        File.WriteAllText(Path.Combine(Application.dataPath, "Resources", "notes.txt"), "");
        // No frame has run after Load, so a short wait lets the scene read the save before its
        // texts are checked.
        Play.Do("wait 0.1");
        Assert.Equal("0", s.um.moneytxt.text);
        Assert.Equal("3/3", s.um.hptxt.text);
        // The reload expects both 7 coins and a best of 120, so the save that Money(7) writes must
        // carry integral_max as well.
        s.um.integral_max = 120;
        s.um.Money(7);

        var again = Play.Load(Application.dataPath);
        Play.Do("wait 0.1");
        Assert.Equal("7", again.um.moneytxt.text);
        Assert.Equal(120, again.um.integral_max);
        // Money adds to the saved balance, not to the one in memory.
        again.um.money = 100;
        again.um.Money(1);
        // The saved balance is 7, so 7 + 1 = 8, and the 100 set in memory is ignored.
        Assert.Equal(8, again.um.money);

        // A save cut short is taken as none, and the next save replaces it.
        File.WriteAllText(save, "cut short");
        var cut = Play.Load(Application.dataPath);
        Play.Do("wait 0.1");
        // A full 3/3 shows that the scene still started from the broken save.
        Assert.Equal("3/3", cut.um.hptxt.text);
        cut.um.Money(2);
        Play.Load(Application.dataPath);
        Play.Do("wait 0.1");
        // The fresh balance is 0, so the expected "2" shows that the broken file was overwritten
        // rather than added to.
        Assert.Equal("2", Play.scene.um.moneytxt.text);
    }

    [Fact]
    public void The_network_date_comes_from_the_time_server()
    {
        var s = Play.Load();
        // The date arrives from the time server on another thread, so Until runs frames with real
        // sleeps until monthAndDay is filled in.
        Play.Until(() => s.time.monthAndDay != "");
        Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), s.time.monthAndDay);
    }

    [Fact]
    public void The_daily_claim_gives_five_coins_once_a_date()
    {
        var s = Play.Load();
        Play.Until(() => s.time.monthAndDay != "");
        Play.Do("claim");
        Assert.Equal("5", s.um.moneytxt.text);
        // The claim's panel is still up right after the claim and is expected to be gone within 5
        // seconds.
        Assert.True(s.qiandao.gameObject.activeSelf);
        Play.Do("wait 5");
        Assert.False(s.qiandao.gameObject.activeSelf);

        // The date was saved with the claim, so the next start refuses a second one.
        s = Play.Load(Application.dataPath);
        Play.Until(() => s.time.monthAndDay != "");
        Play.Do("claim");
        // The second claim is refused with this message, and the balance stays at the 5 from the
        // first run.
        Assert.Equal("今日已领取过了，明天再来吧。", s.message.text.text);
        Assert.Equal("5", s.um.moneytxt.text);
    }

    [Fact]
    public void Endless_mode_spawns_enemies_in_the_colour_cycle()
    {
        var s = Play.Load();
        Play.Do("endless");
        Play.Do("wait 1");
        // After 1 second the combat panel has slid into the middle and the menu has slid out to
        // the left.
        Assert.Equal(s.um.middlepos.position, s.um.CombatUI.transform.position);
        Assert.Equal(s.um.leftpos.position, s.um.MiddleUI.transform.position);
        Play.Do("wait 14.5");
        var enemies = Enumerable.Range(0, s.gm.Itemcos_enmy.childCount).Select(i => s.gm.Itemcos_enmy.GetChild(i).GetComponent<Item>()).ToList();
        // By child index the enemies come in colour IDs 1, 2, 0, the same order the sling queue
        // starts with.
        Assert.Equal(new[] { 1, 2, 0 }, enemies.Select(e => e.ID));
        // Spawn x stays within ±2.1. The y check below waits 1 + 14.5 = 15.5 s, less the 5 s
        // start, which leaves 10.5 s of fall: 5 − 0.2 × 10.5 = 2.9.
        Assert.All(enemies, e => Assert.InRange(e.transform.position.x, -2.1f, 2.1f));
        // The first came at 5 s and falls at the speed cap 0.2.
        Assert.Equal(5 - 0.2f * 10.5f, enemies[0].transform.position.y, 1);
    }

    [Fact]
    public void Level_mode_starts_the_next_layer_when_the_last_enemy_reaches_the_wall()
    {
        var s = Play.Load();
        Play.EndLayer(1);
        // The enemy that reached the wall costs one hp. The next layer's budget is 30, and layer
        // 1's is 15 and layer 4's is 60, which fits 15 × layer.
        Assert.Equal("2/3", s.um.hptxt.text);
        Assert.Equal(2, s.gm.gklayer);
        Assert.Equal(30, s.gm.enemynum);

        // A restart that clears the field of a used-up layer goes on to the next one.
        Play.Do("wait 5");
        // After 5 s of layer 2 exactly one enemy is out.
        Assert.Single(Play.Enemies());
        s.gm.enemynum = 0;
        s.gm.hp = 0;
        // With the budget and hp both at zero, the restart moves on from layer 2 to layer 3.
        Play.Do("restart");
        Play.Do("wait 0.1");
        Assert.Equal(3, s.gm.gklayer);

        // A new level run starts at layer 1 again.
        Play.Do("back");
        Play.Do("level");
        Assert.Equal(1, s.gm.gklayer);
        Assert.Equal(15, s.gm.enemynum);
    }

    [Fact]
    public void Every_third_layer_offers_three_cards_and_a_pick_upgrades_and_goes_on()
    {
        var s = Play.Load();
        // Layer 3 is a third layer, so its end brings up the reward cards instead of going
        // straight on.
        Play.EndLayer(3);
        var cards = Play.Cards();
        Assert.Equal(3, cards.Length);
        int id = cards[0].rewardid;
        int[] before = Play.Upgrades();
        Play.Do("card 1");
        // Split (reward id 4) rises by 2 with a pick, and any other upgrade rises by 1.
        Assert.Equal(id == 4 ? 2 : 1, Play.Upgrades()[id] - before[id]);
        Assert.False(s.gm.Rewardcos.gameObject.activeSelf);
        Assert.Equal(4, s.gm.gklayer);
        Assert.Equal(60, s.gm.enemynum);

        // The picked cards went back to the pool: the next reward shows only its own three.
        s.gm.gklayer = 6;
        s.gm.enemynum = 0;
        // Setting the state by hand at layer 6 brings up a reward within one frame, with no enemy
        // needed.
        s.gm.gs = GameState.GameReward;
        Play.Do("wait 0.1");
        Assert.Equal(3, Play.Cards().Length);

        // With every upgrade at its cap no card is shown and the level goes on.
        Play.Do("card 1");
        (s.gm.stretch, s.gm.through, s.gm.branch, s.gm.split) = (5, 3, 6, 6);
        s.gm.gklayer = 9;
        s.gm.enemynum = 0;
        s.gm.gs = GameState.GameReward;
        Play.Do("wait 0.1");
        Assert.Empty(Play.Cards());
        // No cards are offered, yet layer 9 still ends and play goes on at layer 10.
        Assert.Equal(10, s.gm.gklayer);
    }

    [Fact]
    public void The_sling_launches_the_loaded_piece_and_loads_the_next()
    {
        var s = Play.Load();
        Play.Do("wait 0.1");
        var piece = Play.Loaded;
        // The loaded piece is ID 1 from the front of the queue 1, 2, 0.
        Assert.Equal(new[] { 1, 2, 0 }, s.ts.itemidlist);
        Play.Do("pull 0 -6");
        // A pull 6 units down leaves the sling 1.5 from its rest point dangong, and the piece
        // stays at the sling's height.
        Assert.Equal(1.5f, Vector3.Distance(s.ts.transform.position, s.ts.dangong.position), 3);
        Assert.Equal(s.ts.transform.position.y, piece.transform.position.y, 3);
        // A branch level of 2 should give two extra pieces, fanned to x velocities of −30 and 30.
        s.gm.branch = 2;
        Play.Do("release");
        Play.Do("wait 0.2");
        Assert.Equal(15, piece.GetComponent<Rigidbody2D>().velocity.y, 1);
        var fanned = Play.Flying().Where(p => p != piece).Select(p => (int)Math.Round(p.v3.x)).OrderBy(x => x);
        Assert.Equal(new[] { -30, 30 }, fanned);
        Play.Do("wait 0.5");
        Assert.Equal(1, Play.Loaded.ID);
        // After the shot the queue has turned once, from 1, 2, 0 to 2, 0, 1, and ID 1 is loaded
        // again.
        Assert.Equal(new[] { 2, 0, 1 }, s.ts.itemidlist);
        // AudioSource.started records the clip names in the order they played: the draw first,
        // then the shot.
        Assert.Equal(new[] { "拉弓", "射箭" }, AudioSource.started);
    }

    [Fact]
    public void The_right_colour_kills_the_enemy_and_scores()
    {
        var s = Play.Load();
        Play.Do("endless");
        Play.Do("wait 5");
        // The first enemy is placed at the origin, straight in the path of a piece pulled at x =
        // 0.
        var enemy = Play.Enemy(0, 0);
        Play.Do("pull 0 -6");
        Play.Do("release");
        Play.Do("wait 1");
        Assert.False(enemy.gameObject.activeSelf);
        // 20 × (1 + the bounce the hit used).
        Assert.Equal(40, s.um.integral);
    }

    [Fact]
    public void At_zero_hp_the_end_panel_shows_and_a_record_pays_and_is_saved()
    {
        var s = Play.Load();
        Play.Do("endless");
        Play.Do("wait 5");
        s.gm.hp = 1;
        s.um.integral = 100;
        // y = −5.1 is past the wall, so this enemy costs the last hp.
        Play.Enemy(0, -5.1f);
        Play.Do("wait 1");
        Assert.Equal("0/3", s.um.hptxt.text);
        Assert.Equal(s.um.middlepos.position, s.um.Xiaoxiobj.transform.position);
        Assert.True(s.um.jilu.activeSelf);
        // A score of 100 beats the best of 0, and the record pays 2 coins.
        Assert.Equal("2", s.um.moneytxt.text);

        s = Play.Load(Application.dataPath);
        Play.Do("wait 0.1");
        Assert.Equal(100, s.um.integral_max);
    }

    [Fact]
    public void A_colour_pick_costs_a_coin_and_reloads_the_sling()
    {
        var s = Play.Load();
        Play.Do("wait 0.1");
        s.um.Money(2);
        Play.Do("pick 2");
        Assert.Equal(2, Play.Loaded.ID);
        // A pick costs one coin, 2 − 1 = 1, and loads that colour straight away.
        Assert.Equal("1", s.um.moneytxt.text);
        Assert.Equal(-1, s.gm.Item_id);
    }

    [Fact]
    public void The_aim_line_costs_three_coins_and_shows_while_pulling()
    {
        var s = Play.Load();
        Play.Do("wait 0.1");
        s.um.Money(3);
        Play.Do("aim");
        // The aim line costs exactly the 3 coins given, leaving 0.
        Assert.Equal("0", s.um.moneytxt.text);
        var line = s.ts.GetComponent<LineRenderer>();
        // The pull is off centre at x = 1, so the guide line has an x part to check as well.
        Play.Do("pull 1 -6");
        Assert.True(line.enabled);
        Assert.Equal(s.ts.transform.position, line.GetPosition(0));
        Vector3 guide = line.GetPosition(1) - line.GetPosition(0);
        var piece = Play.Loaded;
        Play.Do("release");
        Assert.False(line.enabled);
        // The line runs from the pull point along the launch: the piece flies a tenth of it a second.
        Play.Do("wait 0.2");
        Vector2 velocity = piece.GetComponent<Rigidbody2D>().velocity;
        // The launch velocity is the guide vector divided by 10, in x and in y alike.
        Assert.Equal(guide.x / 10, velocity.x, 1);
        Assert.Equal(guide.y / 10, velocity.y, 1);
    }

    [Fact]
    public void Restart_and_leave_reset_the_run()
    {
        var s = Play.Load();
        Play.Do("endless");
        Play.Do("wait 5");
        s.gm.hp = 1;
        s.um.integral = 60;
        var enemy = Play.Enemy(0, 2);
        Play.Do("restart");
        Play.Do("wait 1");
        Assert.Equal("3/3", s.um.hptxt.text);
        Assert.Equal(0, s.um.integral);
        Assert.False(enemy.gameObject.activeSelf);
        // The restart puts the end panel back at the left and clears the enemy along with the
        // score and hp.
        Assert.Equal(s.um.leftpos.position, s.um.Xiaoxiobj.transform.position);

        Play.Do("back");
        Play.Do("wait 10");
        Assert.Equal(s.um.middlepos.position, s.um.MiddleUI.transform.position);
        Assert.Equal(s.um.Rightpos.position, s.um.CombatUI.transform.position);
        // Ten seconds after leaving, the menu is in the middle, the combat panel is at the right
        // and no enemy has spawned.
        Assert.Empty(Play.Enemies());
    }

    [Fact]
    public void A_rewarded_ad_pays_its_reward()
    {
        var s = Play.Load();
        Play.Do("wait 0.1");
        Play.Do("ad 1");
        Assert.Equal("5", s.um.moneytxt.text);
        Assert.Equal("感谢观看！您的观看就是对作者最大的支持！作者在此谢过！", s.message.text.text);
        Play.Do("ad 2");
        // Ad 1 pays 5 coins and ad 2 pays 2 more, so the balance goes from 5 to 7.
        Assert.Equal("7", s.um.moneytxt.text);
        s.gm.hp = 1;
        Play.Do("ad 0");
        // Ad 0 pays no coins but restores hp from 1 to full.
        Assert.Equal("3/3", s.um.hptxt.text);
    }

    [Fact]
    public void A_message_pulses_and_hides_after_two_and_a_half_seconds()
    {
        var s = Play.Load();
        Play.Do("wait 0.1");
        s.message.TextShow("你好");
        Play.Do("wait 1");
        Assert.True(s.message.gameObject.activeSelf);
        Assert.Equal("你好", s.message.text.text);
        // One second in, the pulsing text is at half alpha.
        Assert.Equal(0.5f, s.message.text.color.a, 1);
        Play.Do("wait 1.6");
        // At 2.6 s in total the message has hidden itself.
        Assert.False(s.message.gameObject.activeSelf);
    }

    [Fact]
    public void Sounds_play_by_name_and_by_index()
    {
        var s = Play.Load();
        Play.Do("wait 0.1");
        s.sound.Play("射箭");
        s.sound.Play("no such clip");
        s.sound.playAudio(0);
        s.sound.StopplayOne();
        s.sound.playLoop(1);
        s.sound.StopplayAll();
        s.sound.isQuiet = true;
        s.sound.Play("拉弓");
        // An unknown clip name adds nothing, the loop is recorded with "(loop)" after its name,
        // and nothing plays while isQuiet is set.
        Assert.Equal(new[] { "射箭", "bgm", "win (loop)" }, AudioSource.started);
    }

    [Fact]
    public void A_combo_counts_adds_ten_points_and_clears_after_six_seconds()
    {
        var s = Play.Load();
        Play.Do("wait 0.1");
        s.um.Combonum(2);
        s.um.Combonum(1);
        Assert.Equal("3", s.um.ComboTxt.text);
        // Each Combonum call adds 10 points whatever its count, so two calls give 20, while the
        // counts add up to 2 + 1 = 3.
        Assert.Equal(20, s.um.integral);
        Play.Do("wait 6.1");
        Assert.Equal("", s.um.ComboTxt.text);
        Assert.Equal(0, s.um.Combo);
    }
}
