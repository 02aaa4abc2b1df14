// The example host: loads MaulCat as BepInEx would, then plays the game's part, one typed command a line.
using System;
using System.Linq;
using System.Reflection;
using BepInEx;
using MoreSlugcats;

// As BepInEx and Unity do: create the plug-in, then call Awake and OnEnable.
var pluginType = Assembly.Load("MaulCat").GetTypes().First(type => type.GetCustomAttribute<BepInPlugin>() != null);
// Awake and OnEnable are found with GetMethod's default flags, which find only public methods; a
// non-public one gives null and the Invoke throws.
var plugin = Activator.CreateInstance(pluginType);
pluginType.GetMethod("Awake").Invoke(plugin, null);
pluginType.GetMethod("OnEnable").Invoke(plugin, null);
// The game's OnModsInit runs only after both plug-in calls, so whatever they subscribe to it is
// already in place.
new RainWorld().OnModsInit();

// As the game does: a story game for the slugcat named, with a world, a room and that player in it.
ModManager.MSC = ModManager.MMF = true;
// The first command-line argument names the slugcat, or MaulCat when there is none; passing
// Survivor gives a plain game to compare against.
var game = new RainWorldGame { StoryCharacter = new SlugcatStats.Name(args.FirstOrDefault() ?? "MaulCat"), GetStorySession = new StoryGameSession() };
var world = new World { game = game };
var room = new Room { game = game };
var player = new Player(game.StoryCharacter);
room.AddObject(player);

// An unknown or missing kind gives null, which fails the rock case's pattern, so the line falls
// through to the usage text.
Creature NewCreature(string kind) => kind switch
{
	"Lizard" => new Lizard(new AbstractCreature(), world),
	"Vulture" => new Vulture(),
	"DaddyLongLegs" => new DaddyLongLegs(),
	"LanternMouse" => new LanternMouse(),
	"Yeek" => new Yeek(),
	_ => null,
};

Oracle NewOracle()
{
	var oracle = new Oracle();
	new Room { game = game }.AddObject(oracle);
	return oracle;
}

void Throw(Weapon weapon)
{
	// The weapon has to be in the room and in grasp 0 before ThrowObject, which throws from that
	// grasp.
	room.AddObject(weapon);
	player.grasps[0] = weapon;
	player.ThrowObject(0, false);
}

void Print(Conversation conversation) =>
	Console.WriteLine(conversation.events.Count == 0 ? "(no lines)" : string.Join("\n", conversation.events.Select(e => ((Conversation.TextEvent)e).text)));

string line;
while ((line = Console.ReadLine()) != null)
{
	// Empty entries are dropped, so extra spaces are ignored, and a blank line gives no words, a
	// null command and the usage text.
	var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	switch (words.FirstOrDefault())
	{
		case "jump":
			player.Jump();
			Console.WriteLine($"jumpBoost {player.jumpBoost}");
			break;
		case "die":
			// Prints the type names of whatever dying adds after the earlier count; a MaulCat adds
			// its explosion once, so a second die prints nothing.
			int before = room.updateList.Count;
			player.Die();
			var gained = room.updateList.Skip(before).Select(obj => obj.GetType().Name).ToList();
			Console.WriteLine(gained.Count == 0 ? "nothing" : string.Join(" ", gained));
			break;
		case "lizard":
			Console.WriteLine($"spawnDataEvil {new Lizard(new AbstractCreature(), world).spawnDataEvil}");
			break;
		case "rock" when NewCreature(words.ElementAtOrDefault(1)) is Creature target:
			room.AddObject(target);
			var rock = new Rock();
			Throw(rock);
			// The hit goes straight onto the target's main chunk without a flight; the tests
			// expect a lizard's stun of 250 for MaulCat and 45 for Survivor.
			rock.HitSomething(new SharedPhysics.CollisionResult { obj = target, chunk = target.mainBodyChunk }, false);
			Console.WriteLine($"{words[1]} stun {target.stun}");
			break;
		case "spear":
			var spear = new Spear();
			Throw(spear);
			Console.WriteLine($"spear {spear.mode}");
			break;
		case "moon" when int.TryParse(words.ElementAtOrDefault(1), out int neurons):
			var moon = new SLOracleBehaviorHasMark { oracle = NewOracle(), State = { neuronsLeft = neurons } };
			Print(new SLOracleBehaviorHasMark.MoonConversation(Conversation.ID.MoonFirstPostMarkConversation, moon));
			break;
		case "pebbles":
			var oracle = NewOracle();
			// This is set on every pebbles command, frolicked or not, because the save data lives
			// on the shared game and would otherwise keep an earlier command's value.
			game.GetStorySession.saveState.miscWorldSaveData.memoryArraysFrolicked = words.Contains("frolicked");
			if (words.Contains("pup"))
				oracle.room.AddObject(new Player(MoreSlugcatsEnums.SlugcatStatsName.Slugpup));
			if (words.Contains("stray"))
				oracle.room.AddObject(NewCreature("Lizard"));
			var pebbles = new SSOracleBehavior { oracle = oracle, playerEnteredWithMark = words.Contains("mark") };
			Print(new SSOracleBehavior.PebblesConversation(pebbles, Conversation.ID.Pebbles_White));
			break;
		case "ghost" when words.Length > 1:
			Print(new GhostConversation(new Conversation.ID("Ghost_" + words[1]), new Ghost { room = room }));
			break;
		default:
			Console.WriteLine("commands: jump, die, lizard, rock Lizard|Vulture|DaddyLongLegs|LanternMouse|Yeek, spear, moon N, pebbles [mark] [frolicked] [pup] [stray], ghost CC|SB|UW|LF|SI|SH");
			break;
	}
}
