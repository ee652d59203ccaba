// Each job of the game, played from the main menu through the example's scenes, then the rules the
// jobs rest on. Random choices (layout, germs, shop items) are read, not forced.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from a freshly started Main
    /// Menu; since parallel runs are turned off for the assembly, no two tests touch the static
    /// engine state at once.
    /// </summary>
    public GameTests()
    {
        Scenes.Register();
        Engine.Start("Main Menu");
    }

    /// <summary>
    /// Sends each command to the scenes in order, then returns the rendered screen text; a bare
    /// number such as "51" advances that many frames, which at 0.02 s a frame is 1.02 s.
    /// </summary>
    static string Type(params string[] lines)
    {
        foreach (string line in lines) Scenes.Command(line);
        return Engine.Screen();
    }

    /// <summary>
    /// Reads a field by name through Scenes.Field, so private fields of game objects can be
    /// checked; a wrong T makes the cast throw.
    /// </summary>
    static T Field<T>(object target, string name) => (T)Scenes.Field(target, name).GetValue(target);

    static PlayerFSM Player => PlayerFSM.instance;
    static StatsManager Stats => StatsManager.instance;
    static List<GameObject> Spawned => Field<List<GameObject>>(LevelManager.instance, "spawnedEnemies");
    /// <summary>
    /// Destroyed germs stay in the spawned list but compare equal to null, so this keeps only the
    /// live ones while Spawned.Count still counts every germ ever spawned.
    /// </summary>
    static List<GameObject> Germs => Spawned.Where(g => g != null).ToList();
    static int GermsLeft => Field<int>(LevelManager.instance, "spawnedEnemyCount");
    /// <summary>
    /// Spawned copies carry the "(Clone)" suffix; First throws when no germ of that type is alive,
    /// which is why tests that need a type pick their arena with Arena first.
    /// </summary>
    static GameObject Germ(string type) => Germs.First(g => g.name == type + "(Clone)");
    static float Hp(GameObject germ) => Field<float>(germ.GetComponent<Enemy>(), "HP");
    /// <summary>
    /// Reads the engine's private static object list, so an object can be found here even when it
    /// no longer shows on screen; First throws if the name is absent.
    /// </summary>
    static GameObject Live(string name) => ((List<GameObject>)typeof(Engine).GetField("objects", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).First(o => o.name == name);
    /// <summary>
    /// Counts lines that start with the text; callers add a trailing space, as in "Background0 ",
    /// so a longer name with the same start is not counted.
    /// </summary>
    static int Count(string screen, string text) => screen.Split('\n').Count(line => line.StartsWith(text));

    // Plays new games until the arena's germs suit the test.
    static void Arena(Func<List<GameObject>, bool> suits)
    {
        Type("click Play");
        // Layout and germs are random, so each retry restarts from the Main Menu and plays again;
        // the loop runs for as long as no arena suits.
        while (!suits(Germs))
        {
            Engine.Start("Main Menu");
            Type("click Play");
        }
    }

    static List<Vector3> ShownSpawnPoints()
    {
        var layouts = Field<List<GameObject>>(LevelManager.instance, "Layouts");
        // Exactly one layout must be active, and its index also selects the matching spawn-point
        // container, because the two lists run in parallel.
        Assert.Single(layouts, l => l.activeSelf);
        Transform points = Field<GameObject[]>(LevelManager.instance, "enemySpawnPointsLayouts")[layouts.FindIndex(l => l.activeSelf)].transform;
        return Enumerable.Range(0, points.childCount).Select(i => points.GetChild(i).position).ToList();
    }

    /// <summary>
    /// A 0.05 tolerance allows for float error in positions.
    /// </summary>
    static bool Near(Vector3 a, Vector3 b) => (a - b).magnitude < 0.05f;

    static void Win()
    {
        // 99 damage kills every germ at once; the extra 51 frames pass the 50 frames after which
        // the shop loads.
        foreach (GameObject germ in Germs) germ.GetComponent<Enemy>().TakeDamage(99);
        Type("51");
    }

    // Three hits a second apart; the game-over menu shows 51 frames after the last.
    static void Die()
    {
        for (int i = 0; i < 3; i++)
        {
            // No wait before the first hit; each later hit comes 51 frames, 1.02 s, after the
            // last, just beyond the one second in which the player ignores hits, so three hits
            // take all three HP.
            if (i > 0) Type("51");
            Player.TakeDamage();
        }
    }

    // The names the shop's slots show, read off the screen.
    static string[] Offered(string screen) =>
        Enumerable.Range(0, 3).Select(i => screen.Split('\n').First(l => l.StartsWith($"Item{i}Name")).Split('"')[1]).ToArray();

    // Wins arenas until the shop offers the item, and picks it.
    static void Buy(string item, bool hurt = true)
    {
        // Each try begins a fresh game, so stats from earlier tries never stack; one hit by
        // default leaves HP at 2, so an item that heals shows its effect.
        int slot;
        do
        {
            Engine.Start("Main Menu");
            Type("click Play");
            if (hurt) Player.TakeDamage();
            Win();
        } while ((slot = Array.IndexOf(Offered(Engine.Screen()), item)) < 0);
        // Picks the slot where the item was found, then 51 frames let the arena load, where the
        // item takes effect.
        Type("click Item" + slot, "51");
    }

    [Fact]
    public void MainMenuPlayLoadsTheArenaAndQuitEnds()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        // The stub's Quit raises Application.quitting, so the flag shows that Quit was clicked;
        // the handler stays subscribed after the test.
        Assert.StartsWith("== Arena", Type("click Play"));
        Engine.Start("Main Menu");
        Type("click Quit");
        Assert.True(quit);
    }

    [Fact]
    public void ArenaStartsWithOneLayoutItsBackgroundAndAGermAtEachSpawnPoint()
    {
        string screen = Type("click Play");
        Assert.StartsWith("== Arena, cursor Locked", screen);
        // The background shown follows the levels beaten, so a new game shows Background0 only.
        Assert.Equal(1, Count(screen, "Background0 "));
        Assert.Equal(0, Count(screen, "Background1 "));
        List<Vector3> points = ShownSpawnPoints();
        Assert.Equal(3, Germs.Count);
        Assert.All(Germs, g => Assert.Contains(g.name, new[] { "Bacterium(Clone)", "ExplosiveBacterium(Clone)", "Virus(Clone)" }));
        // Each spawn point of the active layout holds a germ within 0.05 of it.
        Assert.All(points, p => Assert.Contains(Germs, g => Near(g.transform.position, p)));
    }

    [Fact]
    public void GKeyShowsARandomLayoutWithGermsAtItsSpawnPointsOnly()
    {
        Type("click Play");
        for (int press = 0; press < 2; press++)
        {
            int before = Spawned.Count;
            Type("1 G");
            List<Vector3> points = ShownSpawnPoints();
            // Spawned keeps old entries, so it grows by three per press, while the live count and
            // the manager's counter agree, showing that the old germs were removed.
            Assert.Equal(before + 3, Spawned.Count);
            Assert.Equal(Germs.Count, GermsLeft);
            Assert.All(Spawned.Skip(before), g => Assert.Contains(points, p => Near(g.transform.position, p)));
        }
    }

    [Fact]
    public void WasdMovesFlipsStopsAndWallsBlock()
    {
        Type("click Play", "15 D");
        Assert.Equal(ENUMSContainer.PlayerStates.Moving, Player.PlayerState);
        // 15 frames at speed 5 cover 15 × 0.02 × 5 = 1.5 units; the range down to 1.3 allows for
        // the frames spent starting.
        Assert.InRange(Player.transform.position.x, 1.3f, 1.5f);
        // Moving right mirrors the sprite to x scale -1; moving left sets it back to 1.
        Assert.Equal(-1, Player.transform.localScale.x);
        Type("2");
        Assert.Equal(ENUMSContainer.PlayerStates.Idle, Player.PlayerState);
        Assert.Equal(Vector2.zero, Player.GetComponent<Rigidbody2D>().velocity);
        Type("1 A");
        Assert.Equal(1, Player.transform.localScale.x);
        Type("60 W");
        float stopped = Player.transform.position.y;
        Type("10 W");
        // 60 frames of W would carry the player 6 units, so a stop between 1 and 4.6 that 10 more
        // frames leave unchanged shows that a wall blocks it.
        Assert.InRange(stopped, 1f, 4.6f);
        Assert.Equal(stopped, Player.transform.position.y);
    }

    [Fact]
    public void ArrowsShootABubbleThatWayOncePerCooldown()
    {
        Type("click Play");
        string screen = Type("1 RightArrow");
        Assert.Equal(1, Count(screen, "sound PlayerShoot"));
        // The fourth space-separated field of the sound line must lie between 1 and 1.3.
        Assert.InRange(float.Parse(screen.Split('\n').First(l => l.StartsWith("sound PlayerShoot")).Split(' ')[3]), 1f, 1.3f);
        screen = Type("5 RightArrow");
        Assert.Contains("BubbleBullet(Clone) (1, 0)", screen);
        // No second shot within 26 frames of the first but one within the next 5, which fits a
        // cooldown of about 25 frames, or 0.5 s.
        Assert.Equal(0, Count(Type("20 RightArrow"), "sound PlayerShoot"));
        Assert.Equal(1, Count(Type("5 RightArrow"), "sound PlayerShoot"));
    }

    [Fact]
    public void BubblesHurtAndKillAGermAndPopOnWalls()
    {
        // Leaving out exploding germs keeps a blast from changing the virus's HP.
        Arena(germs => germs.Any(g => g.name == "Virus(Clone)") && germs.All(g => g.name != "ExplosiveBacterium(Clone)"));
        GameObject virus = Germ("Virus");
        float y = virus.transform.position.y;
        Player.transform.position = virus.transform.position - new Vector3(1.5f, 0, 0);
        string screen = Type("10 RightArrow");
        Assert.Equal(4, Hp(virus));
        Assert.Contains("particles VirusHurt", screen);
        Assert.Contains("sound BubblePop", screen);
        // Another germ passing the popped bubble's spot is not hurt.
        GameObject other = Germs.First(g => g != virus);
        (float otherHp, Vector3 was) = (Hp(other), other.transform.position);
        // The popped bubble can still be found in the engine list, so its position marks where it
        // popped.
        other.transform.position = Live("BubbleBullet(Clone)").transform.position;
        Type("1");
        Assert.Equal(otherHp, Hp(other));
        other.transform.position = was;
        screen = Type("60 RightArrow");
        Assert.True(virus == null);
        Assert.Equal(2, GermsLeft);
        Assert.Contains("particles DeathParticles(Clone)", screen);
        // Waiting 30 frames lets the earlier bubbles clear; the shot then goes up or down, away
        // from the virus's row, and 15 frames later it has popped on a wall.
        screen = Type("30", y > 0 ? "1 UpArrow" : "1 DownArrow", "15");
        Assert.Contains("sound BubblePop", screen);
        Assert.Equal(0, Count(screen, "BubbleBullet(Clone)"));
    }

    [Fact]
    public void BacteriumTurnsBackWhenItHitsSomethingFlipsAndHurtsThePlayer()
    {
        // Only a bacterium moving sideways is used, since the test needs its sideways speed of 2.
        Arena(germs => germs.Any(g => g.name == "Bacterium(Clone)" && g.GetComponent<Rigidbody2D>().velocity.x != 0));
        GameObject bacterium = Germs.First(g => g.name == "Bacterium(Clone)" && g.GetComponent<Rigidbody2D>().velocity.x != 0);
        Vector2 going = bacterium.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(2, Math.Abs(going.x));
        // Half a second of its motion ahead puts the player one unit along its path.
        Player.transform.position = bacterium.transform.position + (Vector3)(going * 0.5f);
        Type("10");
        Assert.Equal(2, Player.HP);
        Assert.Equal(going * -1, bacterium.GetComponent<Rigidbody2D>().velocity);
        // After turning back, its x scale takes the sign of its old x speed.
        Assert.Equal(Math.Sign(going.x), bacterium.transform.localScale.x);
    }

    [Fact]
    public void ExplosiveBacteriumRunsAtThePlayerAndItsBlastHurtsThePlayerAndGerms()
    {
        Arena(germs => germs.Any(g => g.name == "ExplosiveBacterium(Clone)") && germs.Any(g => g.name == "Virus(Clone)"));
        GameObject explosive = Germ("ExplosiveBacterium"), virus = Germ("Virus");
        float distance = (explosive.transform.position - Player.transform.position).magnitude;
        Type("10");
        // In 10 frames it closed the gap by 0.4 units, a speed of 2 units a second towards the
        // player.
        Assert.InRange((explosive.transform.position - Player.transform.position).magnitude, distance - 0.41f, distance - 0.39f);
        // The player one unit to the right and the virus one unit below are both put in reach of
        // the blast.
        explosive.transform.position = Player.transform.position + new Vector3(1, 0, 0);
        virus.transform.position = Player.transform.position + new Vector3(0, -1, 0);
        string screen = Type("30");
        Assert.Contains("particles Blast", screen);
        Assert.Equal(2, Player.HP);
        Assert.Equal(5, Hp(virus));
        Assert.True(explosive == null);
        Assert.Equal(2, GermsLeft);
    }

    [Fact]
    public void VirusFlashesRedAndFiresAtThePlayerEveryTwoSeconds()
    {
        Arena(germs => germs.Any(g => g.name == "Virus(Clone)") && germs.All(g => g.name != "ExplosiveBacterium(Clone)"));
        // 103 frames in, the virus line shows a colour starting (1, 0., a red tint that comes
        // before it fires.
        Assert.Contains(Type("103").Split('\n'), l => l.StartsWith("Virus(Clone)") && l.Contains("colour (1, 0."));
        string screen = Type("10");
        Assert.Contains("sound VirusShoot", screen);
        Assert.Contains("EnemyProjectile(Clone)", screen);
        GameObject shot = Live("EnemyProjectile(Clone)");
        // Moving the player to a corner makes the shot miss, so it pops elsewhere.
        Player.transform.position = new Vector3(-7.5f, -4.5f, 0);
        screen = Type("80");
        Assert.Contains("particles ProjectileParticles", screen);
        Assert.DoesNotContain("EnemyProjectile(Clone)", screen);
        // Walking onto the spot where it popped does no harm.
        Player.transform.position = shot.transform.position;
        Type("1");
        Assert.Equal(3, Player.HP);
        Player.transform.position = new Vector3(0, 0, 0);
        // Back at the centre, the next shot hits within 60 frames, taking HP from 3 to 2.
        Type("60");
        Assert.Equal(2, Player.HP);
    }

    [Fact]
    public void HurtTakesOneHpThenIgnoresHitsForASecondWhileBlinkingAndPopsAHeart()
    {
        Type("click Play");
        Player.TakeDamage();
        string screen = Type("5");
        Assert.Equal(2, Player.HP);
        // Losing the third heart gives Heart2 the HPPop tag, and the player blinks at alpha 0.6.
        Assert.Contains("Heart2 (-5, 4.5) [HPPop]", screen);
        Assert.Contains("Player (0, 0) colour (1, 1, 1, 0.6)", screen);
        Player.TakeDamage();
        Assert.Equal(2, Player.HP);
        Assert.DoesNotContain("Heart2", Type("20"));
        // 5 + 20 + 27 = 52 frames, 1.04 s, end the hurt time: the colour suffix is gone and the
        // next hit counts.
        Type("27");
        Assert.Contains("Player (0, 0)\n", Engine.Screen());
        Player.TakeDamage();
        Assert.Equal(1, Player.HP);
    }

    [Fact]
    public void DeathStopsThePlayerThenShowsTheGameOverMenuAndFreesTheCursor()
    {
        Type("click Play");
        Die();
        // Held D and RightArrow after death move nothing and fire nothing, and the player line
        // leaves the screen.
        string screen = Type("1 D RightArrow");
        Assert.Equal(ENUMSContainer.PlayerStates.Dead, Player.PlayerState);
        Assert.Contains("particles PlayerDeath", screen);
        Assert.Contains("sound PlayerDead", screen);
        Assert.DoesNotContain("Player (", screen);
        Vector3 at = Player.transform.position;
        // 1 + 49 = 50 frames after death show no menu, and the 51st does, with the cursor no
        // longer locked.
        Assert.DoesNotContain("GameOverMenu", Type("49 D RightArrow"));
        screen = Type("1 D RightArrow");
        Assert.StartsWith("== Arena, cursor None", screen);
        Assert.Contains("GameOverMenu (0, 0) \"Game Over\"", screen);
        Assert.DoesNotContain("sound PlayerShoot", screen);
        Assert.Equal(at, Player.transform.position);
    }

    [Fact]
    public void GameOverRestartAndMainMenuStartAfreshWithoutTheItem()
    {
        Buy("Bleach");
        Assert.Equal(3, Player.damage);
        Die();
        Assert.StartsWith("== Arena", Type("51", "click Restart"));
        // Restart sets every stat back to its starting value and removes the inventory, so
        // Bleach's damage 3 returns to 2.
        Assert.Equal((3, 3, 2, 0.5f, 5f, false), (Stats.playerHP, Stats.playerMaxHP, Stats.playerDamage, Stats.playerBaseFireRate, Stats.playerMovementSpeed, Stats.isDoubleShotOn));
        Assert.True(Inventory.InventoryInstance == null);
        Assert.Equal((3, 2), (Player.HP, Player.damage));
        Die();
        Assert.StartsWith("== Main Menu", Type("51", "click MainMenu"));
        Assert.Equal(3, Stats.playerHP);
    }

    [Fact]
    public void LastGermsDeathWinsKeepsTheStatsAndLoadsTheShopAfterASecond()
    {
        Type("click Play");
        Player.TakeDamage();
        foreach (GameObject germ in Germs) germ.GetComponent<Enemy>().TakeDamage(99);
        // The win is counted at once, on the last germ's death; the shop loads on the 50th frame
        // after it.
        Assert.Equal(1, Stats.levelBeatenCount);
        Assert.StartsWith("== Arena", Type("49"));
        Assert.StartsWith("== Shop, cursor None", Type("1"));
        // HP lost in the arena carries over into the shop.
        Assert.Equal(2, Stats.playerHP);
        // With one level beaten, the next arena shows Background1.
        Assert.Contains("Background1 ", Type("click Item0", "50"));
        // The last germ dying while the player lies dead wins nothing.
        Die();
        Type("1");
        foreach (GameObject germ in Germs) germ.GetComponent<Enemy>().TakeDamage(99);
        // While the player is dead, killing the last germs leaves the count at 1, and the
        // game-over menu shows instead of the shop.
        Assert.Contains("GameOverMenu", Type("51"));
        Assert.Equal(1, Stats.levelBeatenCount);
    }

    [Fact]
    public void ShopOffersThreeDifferentItemsThatGrowWhileHovered()
    {
        Type("click Play");
        Win();
        string screen = Engine.Screen();
        string[] names = Offered(screen);
        Assert.Equal(3, names.Distinct().Count());
        for (int i = 0; i < 3; i++)
        {
            // Slot i sits at x = 5i - 5, so -5, 0 and 5; the sprite named on screen must parse as
            // an ItemsName member, or Enum.Parse throws.
            Assert.Contains($"Item{i} ({5 * i - 5}, 0) scale (3, 3) sprite {Enum.Parse<ENUMSContainer.ItemsName>(names[i])}", screen);
            Assert.Matches($"Item{i}Description .* \"[^\"]+\"", screen);
        }
        Assert.Contains("Item1 (0, 0) scale (3.5, 3.5)", Type("hover Item1"));
        Assert.Contains("Item1 (0, 0) scale (3, 3)", Type("leave Item1"));
    }

    [Fact]
    public void PickingAnItemRemovesTheOthersKeepsItAndLoadsTheArenaOnce()
    {
        Type("click Play");
        Win();
        string item = Offered(Engine.Screen())[1];
        string screen = Type("click Item1");
        // Unpicked slots get the RemoveItemFromShop tag and one Pop sound each, while the picked
        // one gets no tag.
        Assert.Contains("Item0 (-5, 0) scale (3, 3) [RemoveItemFromShop]", screen);
        Assert.Contains("Item2 (5, 0) scale (3, 3) [RemoveItemFromShop]", screen);
        Assert.DoesNotContain("Item1 (0, 0) scale (3, 3) [", screen);
        Assert.Equal(2, Count(screen, "sound Pop"));
        Assert.Equal(item, Inventory.InventoryInstance.inventorySlot.itemName.ToString());
        // A second click on a slot does nothing more, so only the first pick counts.
        Assert.Equal(0, Count(Type("click Item1"), "sound Pop"));
        Assert.StartsWith("== Arena", Type("49"));
        Assert.Equal(item, Inventory.InventoryInstance.inventorySlot.itemName.ToString());
    }

    [Theory]
    [InlineData("Soap", 6f, 2, 2, 1)]
    [InlineData("Bleach", 5f, 3, 2, 1)]
    [InlineData("Pods", 5f, 2, 3, 1)]
    [InlineData("DoubleWand", 5f, 2, 2, 2)]
    [InlineData("Sponge", 5f, 2, 2, 1)]
    public void ItemTakesEffectAtTheNextArenasStart(string item, float speed, int damage, int hp, int shots)
    {
        Buy(item);
        Assert.Equal((speed, damage, hp), (Player.MovementSpeed, Player.damage, Player.HP));
        // One frame of RightArrow plus 6 more counts the shots fired by a single press.
        Assert.Equal(shots, Count(Type("1 RightArrow", "6"), "sound PlayerShoot"));
    }

    [Fact]
    public void DirtPileSlowsThePlayerOnlyWhileTheyStandInIt()
    {
        Type("click Play", "30 A");
        // 30 frames to the left bring the player into the dirt pile, where speed drops from 5 to
        // 3; 40 frames to the right leave it and give 5 back.
        Assert.Equal(3, Player.MovementSpeed);
        Type("40 D");
        Assert.Equal(5, Player.MovementSpeed);
    }

    [Fact]
    public void AGermsDeathCountsOnceWhenHitsArriveTogether()
    {
        Type("click Play");
        Enemy germ = Germs[0].GetComponent<Enemy>();
        germ.TakeDamage(99);
        germ.TakeDamage(99);
        // Two lethal hits on the same germ lower the counter only once, from 3 to 2.
        Assert.Equal(2, GermsLeft);
    }

    [Fact]
    public void PodsNeverHealPastThree()
    {
        // Not hurt, so the player is still at 3 HP when Pods take effect, and HP stays at 3.
        Buy("Pods", hurt: false);
        Assert.Equal(3, Player.HP);
    }

    [Fact]
    public void LevelsBeatenStopAtThreeAndTheLastBackgroundStays()
    {
        Type("click Play");
        for (int level = 1; level <= 4; level++)
        {
            Win();
            // After four wins the count stops at 3, and Background3 is still the one shown.
            Assert.Equal(Math.Min(level, 3), Stats.levelBeatenCount);
            Assert.Contains($"Background{Math.Min(level, 3)} ", Type("click Item0", "50"));
        }
    }

    [Fact]
    public void ASecondInventoryOrStatsManagerGivesWayToTheFirst()
    {
        Type("click Play");
        Win();
        Inventory first = Inventory.InventoryInstance;
        string item = Offered(Engine.Screen())[0];
        Type("click Item0", "50");
        Win();
        // The second shop visit keeps the first Inventory and its first item.
        Assert.Same(first, Inventory.InventoryInstance);
        Assert.Equal(item, first.inventorySlot.itemName.ToString());
        StatsManager stats = Stats;
        Type("click Item0", "50");
        Die();
        Type("51", "click MainMenu");
        // Going back to the Main Menu keeps the same StatsManager, and its count of two levels
        // beaten remains.
        Assert.Same(stats, Stats);
        Assert.Equal(2, Stats.levelBeatenCount);
    }
}
