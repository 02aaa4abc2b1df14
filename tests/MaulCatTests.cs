/*
 * Tests the MaulCat plug-in's changes to the game, mostly beside a Survivor game for comparison. A
 * static constructor starts the plug-in once for the whole class, because its hooks stay
 * subscribed for the process. Each test then builds its own game, room and player through Start.
 * The oracle and echo tests read the spoken lines back through Lines. The throwing tests put the
 * weapon in grasp 0 before ThrowObject.
 */
using System.Collections.Generic;
using System.Linq;
using MoreSlugcats;
using SlugTemplate;
using Xunit;

public class MaulCatTests
{
	// Hooks are process-wide: the host's start runs once, as BepInEx and the game do.
	static MaulCatTests()
	{
		var plugin = new Plugin();
		plugin.Awake();
		plugin.OnEnable();
		new RainWorld().OnModsInit();
		ModManager.MSC = ModManager.MMF = true;
	}

	/// <summary>
	/// With no arena the game gets a story session; with an arena it gets none, which is how the
	/// tests set up arena challenges.
	/// </summary>
	static (Room room, Player player) Start(string slugcat, ArenaGameSession arena = null)
	{
		var game = new RainWorldGame { StoryCharacter = new SlugcatStats.Name(slugcat), GetArenaGameSession = arena };
		if (arena == null)
			game.GetStorySession = new StoryGameSession();
		var room = new Room { game = game };
		var player = new Player(game.StoryCharacter);
		room.AddObject(player);
		return (room, player);
	}

	/// <summary>
	/// The given room supplies only its game; the oracle sits in a separate chamber of its own.
	/// </summary>
	static Oracle OracleIn(Room room)
	{
		var chamber = new Room { game = room.game };
		var oracle = new Oracle();
		chamber.AddObject(oracle);
		return oracle;
	}

	static List<string> Lines(Conversation conversation) => conversation.events.Select(e => ((Conversation.TextEvent)e).text).ToList();

	static void Throw(Player player, Weapon weapon)
	{
		player.room.AddObject(weapon);
		player.grasps[0] = weapon;
		player.ThrowObject(0, false);
	}

	[Fact]
	public void StartRunsTheGamesModsInitThenLoadsResources()
	{
		var calls = new List<string>();
		// WrapInit's result is called directly with an orig that records itself, so the order in
		// calls shows that orig runs before the resources load.
		Extras.WrapInit(rainWorld => calls.Add("load"))(rainWorld => calls.Add("orig"), new RainWorld());
		Assert.Equal(["orig", "load"], calls);
	}

	[Fact]
	public void SuperJumpMultipliesOnlyMaulCatsJumpBoost()
	{
		var survivor = Start("Survivor").player;
		var maulCat = Start("MaulCat").player;
		survivor.Jump();
		maulCat.Jump();
		// Both slugcats jump from a fresh player, so MaulCat's boost must equal Survivor's times
		// 1.8, compared to four decimal places.
		Assert.Equal(survivor.jumpBoost * 1.8f, maulCat.jumpBoost, 4);
	}

	[Fact]
	public void MaulCatExplodesOnceWhenItDies()
	{
		var (room, player) = Start("MaulCat");
		player.Die();
		// Dying adds one explosion with its lights, spikes and shock wave after the player, and
		// the second death adds nothing, which leaves six entries.
		Assert.Equal(["Player", "Explosion", "ExplosionLight", "ExplosionLight", "ExplosionSpikes", "ShockWave"], room.updateList.Select(obj => obj.GetType().Name));
		player.Die();
		Assert.Equal(6, room.updateList.Count);
	}

	[Theory]
	[InlineData("MaulCat", 0.5f)]
	[InlineData("Survivor", 1f)]
	public void LizardsAreMeanInAMaulCatGame(string slugcat, float spawnDataEvil)
	{
		var world = new World { game = Start(slugcat).room.game };
		Assert.Equal(spawnDataEvil, new Lizard(new AbstractCreature(), world).spawnDataEvil);
	}

	[Theory]
	[InlineData("MaulCat", false, false, 250f)]
	[InlineData("MaulCat", true, false, 90f)]
	[InlineData("MaulCat", false, true, 70f)]
	[InlineData("Survivor", false, false, 45f)]
	public void RockHitsStun(string slugcat, bool vulture, bool arenaChallenge, float stun)
	{
		// A non-null chMeta makes the arena session a challenge, which the data expects to cut
		// MaulCat's stun on a lizard from 250 to 70.
		var (room, player) = Start(slugcat, arenaChallenge ? new ArenaGameSession { chMeta = new object() } : null);
		Creature target = vulture ? new Vulture() : new Lizard(new AbstractCreature(), new World { game = room.game });
		room.AddObject(target);
		var rock = new Rock();
		Throw(player, rock);
		// HitSomething must report a hit, and the stun is then read off the target, for example 90
		// for a vulture in a MaulCat game.
		Assert.True(rock.HitSomething(new SharedPhysics.CollisionResult { obj = target, chunk = target.mainBodyChunk }, false));
		Assert.Equal(stun, target.stun);
	}

	[Theory]
	[InlineData("MaulCat", Weapon.Mode.Free)]
	[InlineData("Survivor", Weapon.Mode.Thrown)]
	public void MaulCatTossesSpearsAsSaintDoes(string slugcat, Weapon.Mode mode)
	{
		var spear = new Spear();
		Throw(Start(slugcat).player, spear);
		Assert.Equal(mode, spear.mode);
	}

	[Theory]
	[InlineData("MaulCat", 5, 9, "Oh! Hello little friend!")]
	[InlineData("MaulCat", 0, 0, null)]
	[InlineData("Survivor", 5, 0, null)]
	public void MoonSpeaksByNeuronsLeft(string slugcat, int neuronsLeft, int count, string first)
	{
		// With five neurons left MaulCat hears nine lines, starting with the greeting; with none,
		// or as Survivor, Moon says nothing.
		var moon = new SLOracleBehaviorHasMark { oracle = OracleIn(Start(slugcat).room), State = { neuronsLeft = neuronsLeft } };
		var lines = Lines(new SLOracleBehaviorHasMark.MoonConversation(Conversation.ID.MoonFirstPostMarkConversation, moon));
		Assert.Equal(count, lines.Count);
		Assert.Equal(first, lines.FirstOrDefault());
	}

	[Theory]
	[InlineData(true, false, false, false, 23, "Speaking of, on your way out please use the access shaft.")]
	[InlineData(false, false, false, false, 22, "Speaking of, on your way out please use the access shaft.")]
	[InlineData(false, true, false, false, 23, "Speaking of, on your way out please use the access shaft.")]
	[InlineData(false, false, true, false, 23, "... I don't offer multiple marks, so make sure to take your kids with you.")]
	[InlineData(false, false, false, true, 23, "... Make sure to not forget this thing with you. Hmmm, actually, it might prove as a good subject for... nevermind. Do as you will.")]
	public void PebblesSpeaksToMaulCat(bool mark, bool frolicked, bool pup, bool stray, int count, string last)
	{
		// Each of the four flags alone gives 23 lines against 22 with none, and pup or stray also
		// change the last line.
		var oracle = OracleIn(Start("MaulCat").room);
		oracle.room.game.GetStorySession.saveState.miscWorldSaveData.memoryArraysFrolicked = frolicked;
		if (pup)
			oracle.room.AddObject(new Player(MoreSlugcatsEnums.SlugcatStatsName.Slugpup));
		if (stray)
			oracle.room.AddObject(new Lizard(new AbstractCreature(), new World { game = oracle.room.game }));
		var pebbles = new SSOracleBehavior { oracle = oracle, playerEnteredWithMark = mark };
		var lines = Lines(new SSOracleBehavior.PebblesConversation(pebbles, Conversation.ID.Pebbles_White));
		// For the first line, frolicked takes priority over mark.
		Assert.Equal(frolicked ? "..." : mark ? "You already have my mark of communication, and my directions. I have nothing else to offer you." : "... Finally.", lines[0]);
		Assert.Equal(count, lines.Count);
		Assert.Equal(last, lines[^1]);
	}

	[Theory]
	[InlineData("CC", "Behold this empty husk of a land...")]
	[InlineData("SB", "A little beast!")]
	[InlineData("UW", "We can feel your presence, little creature.")]
	[InlineData("LF", "Strange...")]
	[InlineData("SI", "Do you hear it, little one?")]
	[InlineData("SH", "You have no name.")]
	public void EchoesSpeakMaulCatsLines(string region, string first)
	{
		var ghost = new Ghost();
		Start("MaulCat").room.AddObject(ghost);
		// Only the first line is checked for each region, and the conversation ID is built as
		// Ghost_ followed by the region code.
		Assert.Equal(first, Lines(new GhostConversation(new Conversation.ID("Ghost_" + region), ghost))[0]);
	}
}
