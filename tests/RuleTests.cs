/*
 * Tests that load the game through Play.Load and drive it with text commands passed to Play.Do,
 * such as "endless", "wait", "pull" and "release". They then check the state held on the returned
 * object: um for money and points, gm for game settings, message for the text shown, and the
 * pieces and enemies. The save and time tests feed in bad input directly: a foreign object in the
 * save file, and a time address on a closed port.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The rules and error paths that the jobs rest on.</summary>
public class RuleTests
{
    /// <summary>
    /// A serializable type that differs from the save type, so the load step meets an object it
    /// must reject.
    /// </summary>
    [System.Serializable]
    public class NotSave
    {
        public int money = 99;
    }

    [Fact]
    public void The_save_refuses_a_file_that_holds_another_type()
    {
        Play.Load();
        // The file is replaced after Play.Load, so only the later LoadMoney call reads the foreign
        // object.
        using (var file = File.Create(Path.Combine(Application.dataPath, "Resources", "Bybin.txt")))
        {
            new BinaryFormatter().Serialize(file, new NotSave());
        }
        // The test passes only if LoadMoney throws SerializationException rather than accepting
        // the foreign object.
        Assert.Throws<SerializationException>(() => LoadGame._instance.LoadMoney());
    }

    [Fact]
    public void An_empty_time_reply_asks_to_check_the_network()
    {
        var s = Play.Load();
        // Port 0 lets the system choose a free port. Stopping the listener leaves that port
        // closed, so the time request is refused and gets no reply.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        s.time.url = "http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port + "/";
        closed.Stop();
        Play.Until(() => s.message.gameObject.activeSelf);
        Assert.Equal("请检查网络，否则无法进行每日领取金币。", s.message.text.text);
        // The date stays empty after the failure. The next test relies on this state, where a
        // claim cannot be checked against a date.
        Assert.Equal("", s.time.monthAndDay);
    }

    [Fact]
    public void A_claim_before_the_date_is_known_gives_nothing()
    {
        var s = Play.Load();
        Play.Do("claim");
        Assert.Equal("请检查网络并等待一会儿。", s.message.text.text);
        // The refused claim pays nothing, so money stays at its starting 0.
        Assert.Equal(0, s.um.money);
    }

    [Fact]
    public void The_wrong_colour_bounces_and_costs_a_bounce_until_the_piece_is_pooled()
    {
        var s = Play.Load();
        Play.Do("endless");
        Play.Do("wait 5");
        var enemy = Play.Enemy(0, 0);
        // Id 2 differs from a fresh piece's ID of 0, which the coin test asserts, so the colours
        // do not match.
        enemy.Setid(2);
        var piece = Play.Loaded;
        // Drags the sling to (0, -6), below the enemy at the origin, and releases it to fire the
        // piece at that enemy.
        Play.Do("pull 0 -6");
        Play.Do("release");
        Play.Do("wait 0.5");
        Assert.True(enemy.gameObject.activeSelf);
        Assert.Equal(0, s.um.integral);
        // The enemy survives and no points are scored. Stretch has dropped to 0, and the downward
        // velocity shows the piece bounced back.
        Assert.Equal(0, piece.stretch);
        Assert.True(piece.GetComponent<Rigidbody2D>().velocity.y < 0);
        Play.Do("wait 0.5");
        Assert.False(piece.gameObject.activeSelf);
        // After being pooled, the piece is inactive and back in the LomList pool.
        Assert.Contains(piece.gameObject, s.gm.GetComponent<LomList>().itemList);
    }

    [Fact]
    public void In_trigger_mode_a_piece_passes_through_as_many_enemies_as_through_allows()
    {
        var s = Play.Load();
        s.gm.isTrigger = true;
        // With through at 1, the piece may pass one enemy: the first enemy sits at the origin and
        // the second at y = 2.
        s.gm.through = 1;
        Play.Do("endless");
        Play.Do("wait 10");
        var enemies = Play.Enemies();
        enemies[0].transform.position = new Vector3(0, 0, 0);
        enemies[1].transform.position = new Vector3(0, 2, 0);
        var piece = Play.Loaded;
        Play.Do("pull 0 -6");
        Play.Do("release");
        Play.Do("wait 0.36");
        Assert.False(enemies[0].gameObject.activeSelf);
        // Passing the first enemy uses up through, from 1 to 0, and the piece flies on.
        Assert.Equal(0, piece.through);
        Assert.True(piece.gameObject.activeSelf);
        Play.Do("wait 0.1");
        Assert.False(piece.gameObject.activeSelf);
        // With no passes left, hitting the second enemy pools the piece and leaves that enemy
        // alive.
        Assert.True(enemies[1].gameObject.activeSelf);
    }

    [Fact]
    public void A_splitting_piece_spawns_small_children_that_do_not_split()
    {
        var s = Play.Load();
        s.gm.split = 2;
        Play.Do("wait 0.1");
        var piece = Play.Loaded;
        Play.Do("pull 0 -6");
        Play.Do("release");
        Play.Do("wait 1");
        var children = Play.Flying().Where(p => p != piece).ToList();
        // Splitting spends the parent's split count, and each of the two children has split 0 and
        // scale 0.2.
        Assert.Equal(0, piece.split);
        Assert.Equal(2, children.Count);
        Assert.All(children, c => Assert.Equal(0, c.split));
        Assert.All(children, c => Assert.Equal(0.2f, c.transform.localScale.x));
        // Sent off to either side: v3 (±25, 0) gives the velocity (±2.5, 0).
        Assert.Equal(new[] { -2.5f, 2.5f }, children.Select(c => c.GetComponent<Rigidbody2D>().velocity.x).OrderBy(x => x));
    }

    [Fact]
    public void Capped_upgrades_are_left_out_of_the_cards()
    {
        var s = Play.Load();
        s.gm.stretch = 5;
        s.gm.through = 3;
        // These values count as capped here, so ending layer 3 offers only reward 4.
        s.gm.branch = 6;
        Play.EndLayer(3);
        var card = Assert.Single(Play.Cards());
        Assert.Equal(4, card.rewardid);
        Assert.Equal("分列", card.nametxt.text);
    }

    [Fact]
    public void Layers_other_than_every_third_go_straight_on()
    {
        var s = Play.Load();
        // Ending layer 2 shows no cards, moves to layer 3 and sets 45 enemies.
        Play.EndLayer(2);
        Assert.Empty(Play.Cards());
        Assert.Equal(3, s.gm.gklayer);
        Assert.Equal(45, s.gm.enemynum);
    }

    [Fact]
    public void The_difficulty_first_rises_past_150_points()
    {
        var s = Play.Load();
        Play.Do("endless");
        s.um.integral = 150;
        Play.Do("wait 0.1");
        // At 150 points gamespeed is still 5. At 160 it drops to 4.
        Assert.Equal(5, s.gm.gamespeed);
        s.um.integral = 160;
        Play.Do("wait 0.1");
        Assert.Equal(4, s.gm.gamespeed);
    }

    [Fact]
    public void Without_coins_a_colour_pick_and_the_aim_line_do_nothing()
    {
        var s = Play.Load();
        Play.Do("wait 0.1");
        s.gm.SetItemid(2);
        // With no coins, the colour pick is ignored: Item_id stays -1 and the piece keeps ID 0.
        Assert.Equal(-1, s.gm.Item_id);
        Assert.Equal(0, Play.Loaded.ID);
        s.um.Money(2);
        Play.Do("aim");
        Assert.False(s.ts.fuzhu);
        // Even with two coins, the aim line stays off and none of the coins are spent.
        Assert.Equal(2, s.um.money);
    }

    [Fact]
    public void A_touch_on_the_sling_pulls_and_releases_it()
    {
        var s = Play.Load();
        Play.Do("wait 0.1");
        var piece = Play.Loaded;
        // Touches at the sling's position. Each Program.Run(1) step handles one phase: Began, then
        // Ended.
        Input.mousePosition = s.cam.WorldToScreenPoint(new Vector3(0, -6, 0));
        Input.touches.Add(new Touch { phase = TouchPhase.Began });
        Program.Run(1);
        Input.touches[0] = new Touch { phase = TouchPhase.Ended };
        Program.Run(1);
        Input.touches.Clear();
        Assert.False(piece.Star);
        // The value is compared rounded to one decimal place. The sounds are checked in the order
        // they started.
        Assert.Equal(150, piece.v3.y, 1);
        Assert.Equal(new[] { "拉弓", "射箭" }, AudioSource.started);
    }

    [Fact]
    public void An_ad_not_ready_or_skipped_pays_nothing()
    {
        var s = Play.Load();
        Play.Do("ad 1");
        Assert.Equal("广告未加载成功，请检查网络并等待一会儿", s.message.text.text);
        // The skipped result is reported straight to the ad handler, and money stays 0.
        s.ads.OnUnityAdsDidFinish(ShowResult.Skipped);
        Assert.Equal("广告被跳过", s.message.text.text);
        Assert.Equal(0, s.um.money);
    }
}
