// Stand-in for Rain World (the game): only the members that the mod, the example and the tests call.
// Each hooked method runs its own body through its On.* hooks (Hooks.cs).
using System.Collections.Generic;
using System.Linq;
using MoreSlugcats;
using UnityEngine;
#pragma warning disable CS0660, CS0661, CS9113

public class ExtEnum<T>
{
	public string value;

	public ExtEnum(string value) { this.value = value; }

	public override string ToString() => value;

	public static bool operator ==(ExtEnum<T> a, ExtEnum<T> b) => a?.value == b?.value;
	public static bool operator !=(ExtEnum<T> a, ExtEnum<T> b) => !(a == b);
}

public class SlugcatStats
{
	public class Name(string value) : ExtEnum<Name>(value) { }
}

public class CreatureTemplate
{
	public class Type(string value) : ExtEnum<Type>(value)
	{
		public static Type StandardGroundCreature = new("StandardGroundCreature");
	}
}

public static class ModManager
{
	public static bool MSC, MMF;
}

namespace MoreSlugcats
{
	public static class MoreSlugcatsEnums
	{
		public class SlugcatStatsName
		{
			public static SlugcatStats.Name Saint = new("Saint"), Slugpup = new("Slugpup");
		}
	}

	public static class MMF
	{
		public static Configurable<bool> cfgIncreaseStuns = new();
	}

	public class Configurable<T>
	{
		public T Value;
	}

	public class Yeek : Creature { }
}

public class RainWorld
{
	public void OnModsInit() => On.RainWorld.CallOnModsInit(this, self => { });
}

public class RainWorldGame
{
	public SlugcatStats.Name StoryCharacter;
	public StoryGameSession GetStorySession;
	public ArenaGameSession GetArenaGameSession;
	public bool IsStorySession => GetStorySession != null;
	public bool IsArenaSession => GetArenaGameSession != null;
}

public class StoryGameSession
{
	public SaveState saveState = new();
}

public class SaveState
{
	public MiscWorldSaveData miscWorldSaveData = new();
}

public class MiscWorldSaveData
{
	public bool memoryArraysFrolicked;
}

public class ArenaGameSession
{
	public object chMeta;
}

public class World
{
	public RainWorldGame game;
}

public enum SoundID { Bomb_Explode, Rock_Hit_Creature }

public class Room
{
	public RainWorldGame game;
	public List<UpdatableAndDeletable> updateList = [];

	public void AddObject(UpdatableAndDeletable obj)
	{
		updateList.Add(obj);
		obj.room = this;
	}

	/// <summary>
	/// These room effects have empty bodies here, so they produce no screen shake, sound or noise,
	/// unlike the game, where they act on the room and its creatures.
	/// </summary>
	public void ScreenMovement(Vector2? pos, Vector2 bump, float shake) { }
	public void PlaySound(SoundID soundId, Vector2 pos) { }
	public void PlaySound(SoundID soundId, BodyChunk chunk) { }
	public void InGameNoise(Noise.InGameNoise noise) { }
}

public class UpdatableAndDeletable
{
	public Room room;
}

public class PhysicalObject : UpdatableAndDeletable
{
	public BodyChunk firstChunk = new();

	public interface IHaveAppendages
	{
		void ApplyForceOnAppendage(Appendage.Pos pos, Vector2 momentum);
	}

	public class Appendage
	{
		public class Pos { }
	}
}

public class BodyChunk
{
	public Vector2 pos, vel;
	public float mass, rad;
}

public static class SharedPhysics
{
	public struct CollisionResult
	{
		public PhysicalObject obj;
		public BodyChunk chunk;
		public PhysicalObject.Appendage.Pos onAppendagePos;
		public Vector2 collisionPoint;
	}
}

public class AbstractCreature { }

public class Creature : PhysicalObject
{
	public enum DamageType { Blunt }

	public bool dead;
	public float stun;
	public BodyChunk mainBodyChunk => firstChunk;

	public virtual void Die() { dead = true; }

	/// <summary>
	/// Only adds stunBonus to stun and ignores damage, source, direction and type, unlike the game,
	/// where Violence also deals damage to the creature.
	/// </summary>
	public void Violence(BodyChunk source, Vector2? directionAndMomentum, BodyChunk hitChunk, PhysicalObject.Appendage.Pos hitAppendage, DamageType type, float damage, float stunBonus)
	{
		stun += stunBonus;
	}

	public Color ShortCutColor() => new(1f, 1f, 1f);
}

public class Player(SlugcatStats.Name slugCatClass) : Creature
{
	public SlugcatStats.Name SlugCatClass = slugCatClass;
	public float jumpBoost;
	public Weapon[] grasps = new Weapon[2];

	/// <summary>
	/// The default body only sets jumpBoost to 6, unlike the game's Jump, which also changes body
	/// velocities and movement state.
	/// </summary>
	public void Jump() => On.Player.CallJump(this, self => self.jumpBoost = 6f);

	public override void Die() => On.Player.CallDie(this, self => base.Die());

	public void ThrowObject(int grasp, bool eu)
	{
		Weapon weapon = grasps[grasp];
		grasps[grasp] = null;
		if (ModManager.MSC && SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Saint && weapon is Spear)
		{
			weapon.ChangeMode(Weapon.Mode.Free);
			return;
		}
		weapon.thrownBy = this;
		weapon.ChangeMode(Weapon.Mode.Thrown);
	}
}

public class Lizard : Creature
{
	public float spawnDataEvil;

	public Lizard(AbstractCreature abstractCreature, World world) => On.Lizard.CallCtor(this, abstractCreature, world, (self, creature, inWorld) => self.spawnDataEvil = 1f);
}

public class LanternMouse : Creature { }

public class Vulture : Creature { }

public class DaddyLongLegs : Creature { }

public class Weapon : PhysicalObject
{
	public enum Mode { Free, Thrown }

	public Creature thrownBy;
	public int vibrate;
	public Mode mode;

	public void ChangeMode(Mode newMode) { mode = newMode; }
	public void SetRandomSpin() { }
	public virtual bool HitSomething(SharedPhysics.CollisionResult result, bool eu) => false;
}

public class Rock : Weapon
{
	public override bool HitSomething(SharedPhysics.CollisionResult result, bool eu) => On.Rock.CallHitSomething(this, result, eu, (self, hit, _) =>
	{
		(hit.obj as Creature)?.Violence(self.firstChunk, self.firstChunk.vel * self.firstChunk.mass, hit.chunk, hit.onAppendagePos, Creature.DamageType.Blunt, 0.01f, 45f);
		return true;
	});
}

public class Spear : Weapon { }

public class Explosion : UpdatableAndDeletable
{
	/// <summary>
	/// The arguments are ignored and nothing is stored, so an explosion, its light, spikes or shock
	/// wave affects nothing here, unlike the game.
	/// </summary>
	public Explosion(Room room, PhysicalObject sourceObject, Vector2 pos, int lifeTime, float rad, float force, float damage, float stun, float deafen, Creature killTagHolder, float killTagHolderDmgFactor, float minStun, float backgroundNoise) { }

	public class ExplosionLight(Vector2 pos, float rad, float alpha, int lifeTime, Color color) : UpdatableAndDeletable { }
}

public class ExplosionSpikes(Room room, Vector2 pos, int spikes, float innerRad, float lifeTime, float width, float length, Color color) : UpdatableAndDeletable { }

public class ShockWave(Vector2 pos, float size, float intensity, int lifeTime, bool highLayer) : UpdatableAndDeletable { }

public class Noise
{
	public class InGameNoise(Vector2 pos, float strength, PhysicalObject sourceObject, float interesting) { }
}

public class Conversation
{
	public class ID(string value) : ExtEnum<ID>(value)
	{
		public static ID MoonFirstPostMarkConversation = new("MoonFirstPostMarkConversation"), Pebbles_White = new("Pebbles_White"),
			Ghost_CC = new("Ghost_CC"), Ghost_SB = new("Ghost_SB"), Ghost_UW = new("Ghost_UW"), Ghost_LF = new("Ghost_LF"), Ghost_SI = new("Ghost_SI"), Ghost_SH = new("Ghost_SH");
	}

	public class DialogueEvent { }

	public class TextEvent(Conversation owner, int initialWait, string text, int textLinger) : DialogueEvent
	{
		public string text = text;
	}

	public ID id;
	public List<DialogueEvent> events = [];
}

public class Ghost : UpdatableAndDeletable { }

public class GhostConversation : Conversation
{
	public Ghost ghost;

	public GhostConversation(ID id, Ghost ghost)
	{
		this.id = id;
		this.ghost = ghost;
		AddEvents();
	}

	void AddEvents() => On.GhostConversation.CallAddEvents(this, self => { });
}

public class Oracle : UpdatableAndDeletable { }

public class SSOracleBehavior
{
	public Oracle oracle;
	public bool playerEnteredWithMark;

	public bool CheckSlugpupsInRoom() => oracle.room.updateList.Any(obj => obj is Player player && player.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Slugpup);

	public CreatureTemplate.Type CheckStrayCreatureInRoom() =>
		oracle.room.updateList.FirstOrDefault(obj => obj is Creature and not Player) is { } stray ? new(stray.GetType().Name) : CreatureTemplate.Type.StandardGroundCreature;

	public class PebblesConversation : Conversation
	{
		public SSOracleBehavior owner;

		public PebblesConversation(SSOracleBehavior owner, ID id)
		{
			this.owner = owner;
			this.id = id;
			AddEvents();
		}

		void AddEvents() => On.SSOracleBehavior.PebblesConversation.CallAddEvents(this, self => { });
	}
}

public class SLOracleBehaviorHasMark
{
	public Oracle oracle;
	public OracleState State = new();

	public class OracleState
	{
		public int neuronsLeft;
	}

	public class MoonConversation : Conversation
	{
		public SLOracleBehaviorHasMark myBehavior;
		public OracleState State => myBehavior.State;

		public MoonConversation(ID id, SLOracleBehaviorHasMark myBehavior)
		{
			this.id = id;
			this.myBehavior = myBehavior;
			AddEvents();
		}

		void AddEvents() => On.SLOracleBehaviorHasMark.MoonConversation.CallAddEvents(this, self => { });
	}
}
