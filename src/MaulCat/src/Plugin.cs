/*
 * Changes how a SlugBase character plays in Rain World by hooking game methods through BepInEx, On
 * hooks and one IL hook. Each hook checks a SlugBase feature before acting, so nothing changes
 * unless the character or game config defines that feature. The changes are a scaled jump, an
 * explosion on death, a cap on lizard aggression, rocks that stun hard, and the Saint-only branch
 * of Player.ThrowObject also taken for "MaulCat". Most hooks run the original first and then
 * adjust its result. The rock hook skips the original when its feature applies, and the nested
 * class replaces oracle and echo dialogue.
 */
using System;
using System.Linq;
using BepInEx;
using MoreSlugcats;
using SlugBase.Features;
using static SlugBase.Features.FeatureTypes;
using UnityEngine;
using MonoMod.Cil;
using RWCustom;
using static MoreSlugcats.MoreSlugcatsEnums;
#pragma warning disable CS0618

namespace SlugTemplate;


/// <summary>
/// Registers the class with BepInEx under MOD_ID so the loader creates it as a Unity component.
/// </summary>
[BepInPlugin(MOD_ID, "MaulCat", "0.1.0")]

class Plugin : BaseUnityPlugin
{
	/// <summary>
	/// The GUID BepInEx uses to identify the plugin, passed only to the attribute above.
	/// </summary>
	private const string MOD_ID = "nimble.maulcat";

	/// <summary>
	/// Unity calls this when the component is enabled, and it attaches every hook except the rock
	/// hook, which Awake attaches.
	/// </summary>
	public void OnEnable()
	{
		// LoadResources goes through Extras.WrapInit before being attached, so it runs from
		// RainWorld.OnModsInit rather than here.
		On.RainWorld.OnModsInit += Extras.WrapInit(LoadResources);

		On.Player.Jump += Player_Jump;
		On.Player.Die += Player_Die;

		On.Lizard.ctor += Lizard_ctor;

		// Unlike the On hooks, this rewrites the IL body of Player.ThrowObject once rather than
		// wrapping each call.
		IL.Player.ThrowObject += Player_ThrowObject;
		// Attaches the three dialogue hooks in the nested class.
		ConversationOverrides.Hooks();
	}


	// Load any resources, such as sprites or sounds
	private void LoadResources(RainWorld rainWorld)
	{
	}

	//Lizards are mean from the start.
	private void Lizard_ctor(On.Lizard.orig_ctor orig, Lizard self, AbstractCreature abstractCreature, World world)
	{
		// The original constructor runs first so spawnDataEvil already holds its normal value
		// before it is capped.
		orig(self, abstractCreature, world);

		// MeanLizards is a game-wide feature, so TryGet fails when the game config does not define
		// it and the lizard keeps its vanilla value.
		if (MeanLizards.TryGet(world.game, out var meanLizards))
		{
			// Min can only lower the value. With spawnDataEvil 0.8 and a feature value of 0.2 the
			// lizard gets 0.2, while a lizard already at 0.1 keeps 0.1.
			self.spawnDataEvil = Mathf.Min(self.spawnDataEvil, meanLizards);
		}
	}

	/// <summary>
	/// A per-player float read in Player_Jump as the jump scaling term.
	/// </summary>
	public static readonly PlayerFeature<float> SuperJump = PlayerFloat("maulcat/super_jump");

	private void Player_Jump(On.Player.orig_Jump orig, Player self)
	{
		// The original jump sets jumpBoost first, and the multiplier then scales whatever it
		// chose.
		orig(self);

		if (SuperJump.TryGet(self, out var superJumpMultiplier))
		{
			// The factor is 0.3 plus the feature value. A value of 1.2 gives 1.5, turning a
			// jumpBoost of 6 into 9, a value of 0.7 leaves the jump unchanged, and lower values
			// shorten it. A jumpBoost of zero stays zero.
			self.jumpBoost *= 0.3f + superJumpMultiplier;
		}
	}

	/// <summary>
	/// A per-player flag, and the explosion needs it both defined and true.
	/// </summary>
	public static readonly PlayerFeature<bool> ExplodeOnDeath = PlayerBool("maulcat/explode_on_death");

	private void Player_Die(On.Player.orig_Die orig, Player self)
	{

		// Records whether the player was dead before the call, so a Die call on an already dead
		// player does not explode a second time.
		bool wasDead = self.dead;

		orig.Invoke(self);

		// Only the live-to-dead transition of this call triggers the blast, and only when the
		// feature is present and set to true.
		if (!wasDead && self.dead && ExplodeOnDeath.TryGet(self, out var explode) && explode)
		{
			Room room = self.room;
			Vector2 pos = self.mainBodyChunk.pos;
			// The player's shortcut color tints the light and spikes, so the blast matches the
			// character.
			Color color = self.ShortCutColor();
			// The Explosion object carries the blast itself, with the player passed as its source.
			// The objects after it are the lights, spikes, shock wave, screen shake, sound and
			// noise around the same point.
			room.AddObject(new Explosion(room, self, pos, 7, 250f, 6.2f, 2f, 280f, 0.25f, self, 0.7f, 160f, 1f));
			room.AddObject(new Explosion.ExplosionLight(pos, 280f, 1f, 7, color));
			room.AddObject(new Explosion.ExplosionLight(pos, 230f, 1f, 3, new Color(1f, 1f, 1f)));
			room.AddObject(new ExplosionSpikes(room, pos, 14, 30f, 9f, 7f, 170f, color));
			room.AddObject(new ShockWave(pos, 330f, 0.045f, 5, false));
			room.ScreenMovement(pos, default, 1.3f);
			room.PlaySound(SoundID.Bomb_Explode, pos);
			// Adds an in-game noise at the blast point so creatures in the room can react to it.
			room.InGameNoise(new Noise.InGameNoise(pos, 9000f, self, 1f));
		}
	}

	/// <summary>
	/// Unity calls Awake before OnEnable, and this is the only place the rock hook is attached.
	/// </summary>
	public void Awake()
	{
		On.Rock.HitSomething += this.HitSomething;
	}

	/// <summary>
	/// Only whether this feature is defined for the thrower matters to the hook below, because the
	/// branch tests TryGet's result.
	/// </summary>
	public static readonly PlayerFeature<float> Rockhit = PlayerFloat("maulcat/rockhit");

	/// <summary>
	/// Replaces Rock.HitSomething when a player with the Rockhit feature has thrown the rock and it
	/// hits a creature. Returning true reports a hit without running the original, and every other
	/// case falls through to the original.
	/// </summary>
	private bool HitSomething(On.Rock.orig_HitSomething orig, Rock self, SharedPhysics.CollisionResult result, bool eu)
	{
		// thrownBy can be any creature, or none, and the type test below filters out non-players.
		Creature owner = self.thrownBy;

		if (result.obj is Creature && owner is Player && Plugin.Rockhit.TryGet(owner as Player, out var rockHit))
		{
			// Vibrating and switching to Free mode ends the throw, so the rock drops and bounces
			// instead of flying on.
			self.vibrate = 30;
			self.ChangeMode(Weapon.Mode.Free);
			if (result.obj is Creature)
			{
				// Later checks override earlier ones. A vulture hit in a challenge arena gets 70,
				// then 90, so 90 is used.
				float damage = 250f;
				// With MMF's increased stuns enabled, lizards, lantern mice and (with MSC) yeeks
				// keep the value at 250.
				if (ModManager.MMF && MMF.cfgIncreaseStuns.Value && (result.obj is Lizard || result.obj is LanternMouse || (ModManager.MSC && result.obj is Yeek)))
                {
					damage = 250f;
                }
                // In an MSC arena session with challenge metadata (chMeta not null), the stun
                // drops to 70.
                if (ModManager.MSC && self.room.game.IsArenaSession && self.room.game.GetArenaGameSession.chMeta != null)
                {
					damage = 70f;
                }
                // Vultures and daddy long legs get 90 regardless of the arena check above.
                if (result.obj is Vulture || result.obj is DaddyLongLegs)
                {
					damage = 90f;
                }
					(result.obj as Creature).Violence(self.firstChunk, self.firstChunk.vel * self.firstChunk.mass, result.chunk, result.onAppendagePos, Creature.DamageType.Blunt, 0.1f, damage);

			}
			else if (result.onAppendagePos != null)
			{
				(result.obj as PhysicalObject.IHaveAppendages).ApplyForceOnAppendage(result.onAppendagePos, self.firstChunk.vel * self.firstChunk.mass);
			}

			// The rock bounces back at half its velocity plus a random-direction push of 10 to 40
			// percent of its speed. A velocity of (10, 0) becomes (-5, 0) plus a random vector of
			// length 1 to 4.
			self.firstChunk.vel = self.firstChunk.vel * -0.5f + Custom.DegToVec(UnityEngine.Random.value * 360f) * Mathf.Lerp(0.1f, 0.4f, UnityEngine.Random.value) * self.firstChunk.vel.magnitude;

			self.room.PlaySound(SoundID.Rock_Hit_Creature, self.firstChunk);
			// The spark effect is placed on the hit chunk's surface facing the collision point,
			// and it is skipped when no chunk was hit.
			if (result.chunk != null)
				self.room.AddObject(new ExplosionSpikes(self.room, result.chunk.pos + Custom.DirVec(result.chunk.pos, result.collisionPoint) * result.chunk.rad, 5, 2f, 4f, 4.5f, 30f, new Color(1f, 1f, 1f, 0.5f)));
			self.SetRandomSpin();

			// True tells the caller a hit happened, so the vanilla rock logic for this collision
			// never runs.
			return true;
		}
		else
		{
			// Any non-creature target, non-player thrower or player without the feature gets the
			// vanilla behaviour.
			return orig(self, result, eu);
		}
	}

	/// <summary>
	/// Finds each IL sequence that loads this player's SlugCatClass and the Saint value, and
	/// replaces the comparison with a delegate that accepts either Saint or MaulCat.
	/// </summary>
	private static void Player_ThrowObject(ILContext il)
	{
		var cursor = new ILCursor(il);

		// The loop rewrites every match. Because the rewritten span no longer holds the
		// ldfld/ldsfld pair, TryGotoNext continues past it rather than matching it again.
		while (cursor.TryGotoNext(
			MoveType.Before,
			x => x.MatchLdarg(0),
			x => x.MatchLdfld<Player>(nameof(Player.SlugCatClass)),
			x => x.MatchLdsfld<MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName>(nameof(MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName.Saint))))
		{
			// Stepping over ldarg.0 leaves the Player on the stack as the delegate's argument.
			cursor.Index += 1;
			// Removes the SlugCatClass load, the Saint load and the instruction right after them.
			// The delegate's bool takes the place of that instruction's result, so the removed
			// third instruction must be the one that compared the two values.
			cursor.RemoveRange(3);
			// The delegate pops the Player that ldarg.0 pushed and pushes a bool, leaving the
			// stack as the following branch expects.
			cursor.EmitDelegate<Func<Player, bool>>(delegate (Player self)
			{
				return self.SlugCatClass == MoreSlugcatsEnums.SlugcatStatsName.Saint || self.SlugCatClass.ToString() == "MaulCat"; //By returning true for both saint or MaulCat, this causes the if statement to evaluate to true, running it.
			});
		}
	}
	/// <summary>
	/// A game-wide float read in Lizard_ctor as the ceiling for each new lizard's spawnDataEvil.
	/// </summary>
	public static readonly GameFeature<float> MeanLizards = GameFloat("maulcat/mean_lizards");

	/// <summary>
	/// Each AddEvents hook lets the game build its dialogue first. Then, when the game-wide
	/// CustomConversations flag is true and the conversation id matches, it throws the vanilla
	/// events away and fills a new list, so ids not handled here keep their vanilla dialogue.
	/// </summary>
	private static class ConversationOverrides
	{
		/// <summary>
		/// Unlike the other features, this key has no "maulcat/" prefix, so configs must use
		/// exactly this name.
		/// </summary>
		public static readonly GameFeature<bool> CustomConversations = GameBool("CustomConversations");

		/// <summary>
		/// Called once from OnEnable, which attaches the Moon, Pebbles and echo dialogue hooks.
		/// </summary>
		public static void Hooks()
		{
			On.GhostConversation.AddEvents += GhostOverride;
			On.SSOracleBehavior.PebblesConversation.AddEvents += PebblesOverride;
			On.SLOracleBehaviorHasMark.MoonConversation.AddEvents += MoonOverride;
		}
		private static void MoonOverride(On.SLOracleBehaviorHasMark.MoonConversation.orig_AddEvents orig, 
									SLOracleBehaviorHasMark.MoonConversation self)
		{
			// The original runs first so unmatched ids keep the events it added.
			orig.Invoke(self);

			// This unbraced if governs the whole id check below, so nothing changes when the flag
			// is missing or false.
			if (CustomConversations.TryGet(self.myBehavior.oracle.room.game, out var useCustom) && useCustom)

				if (self.id == Conversation.ID.MoonFirstPostMarkConversation)
				{
					// A fresh list replaces the vanilla events instead of adding to them.
					self.events = new System.Collections.Generic.List<Conversation.DialogueEvent>();
					// neuronsLeft is clamped to 0..5, so 7 falls into case 5 and -1 into case 0.
					// Case 0 adds nothing, leaving an empty list, so Moon says nothing.
					switch (Mathf.Clamp(self.State.neuronsLeft, 0, 5))
					{
						case 0:
							break;

						// Each case below is a full replacement script, and fewer remaining
						// neurons give a shorter, more hostile one.
						case 1:
							self.events.Add(new Conversation.TextEvent(self, 0, "...", 0));
							self.events.Add(new Conversation.TextEvent(self, 0, "hate... you...", 0));
							break;

						case 2:
							self.events.Add(new Conversation.TextEvent(self, 0, "...rabid beast... ... leave.", 0));
							break;

						case 3:
							self.events.Add(new Conversation.TextEvent(self, 0, "You!<LINE>...you ate... me. Please go away. I won't speak... to you. I... CAN'T speak to you... because... you ate...me...", 0));
							self.events.Add(new Conversation.TextEvent(self, 0, ".....", 0));
							break;

						case 4:
							self.events.Add(new Conversation.TextEvent(self, 0, "You... You've returned.", 0));
							self.events.Add(new Conversation.TextEvent(self, 0, "Are you here to take more from me? My memories... my thoughts, am I just fuel for your strength? You... you...", 0));
							self.events.Add(new Conversation.TextEvent(self, 0, "No... never mind. ", 0));
							self.events.Add(new Conversation.TextEvent(self, 0, "It's useless to be angry at a seemingly innocent animal following its instincts. Once, a single neuron meant nothing to me... but now it means everything.", 0));
							self.events.Add(new Conversation.TextEvent(self, 0, "I see that someone has given you the gift of communication. Was it Five Pebbles? Or even beyond the... expanse?", 0));
							self.events.Add(new Conversation.TextEvent(self, 0, "You seem to have gotten a lot stronger than I last remember... and hungrier. Though I may have misremembered because you ate me. A single neuron used to mean nothing to me.", 0));
							self.events.Add(new Conversation.TextEvent(self, 0, "Five Pebbles... he's sick, you know. Last time we spoke it was already worrying, There may not even be anything left of him soon. Maybe they're all gone by now - We weren't able to transcend, and it drives us mad.", 0));
							self.events.Add(new Conversation.TextEvent(self, 0, "I'm still angry at you, but it is good to have someone to talk to after all this time.<LINE>The scavengers aren't exactly good listeners.<LINE>They do bring me things though, occasionally... unlike you.", 0));
							break;

						case 5:
							self.events.Add(new Conversation.TextEvent(self, 0, "Oh! Hello little friend!", 0));
							self.events.Add(new Conversation.TextEvent(self, 0, "It's nice to see you again so soon.<LINE>Last time you left, you looked determined for a journey. Have you given up little friend? ...Or... was it someone else I remember?", 0));
							self.events.Add(new Conversation.TextEvent(self, 0, "My memory is still so unreliable, that I cannot remember people, has it always been that way since my collapse? I can never be too sure...", 0));
							self.events.Add(new Conversation.TextEvent(self, 0, "I see that someone has given you the gift of communication. I wonder who gave you the mark... Was it Five Pebbles? Perhaps even beyond the facility walls? By simply looking at you I can tell you could have travelled very far.", 0));
							self.events.Add(new Conversation.TextEvent(self, 0, "Five Pebbles... even if the last time we spoke we were on negative terms, I do still care for him. I always have. He's... sick, you know - being corrupted from the inside by their own experiments. We weren't meant to transcend and it drives us mad.", 0));
							self.events.Add(new Conversation.TextEvent(self, 0, "I don't know how much is left of him. The Scavengers have brought me plenty of warm pearls and crude drawings of his disease as of recent... which is very worrying.", 0));
							self.events.Add(new Conversation.TextEvent(self, 0, "Hmmm... Have I already told you this before, little one?", 0));
							self.events.Add(new Conversation.TextEvent(self, 0, "I'm sorry if I'm repeating myself, little creature. I really cannot tell if I've seen you before.", 0));
							self.events.Add(new Conversation.TextEvent(self, 0, "Until I remember however, your company is welcome, little beast. Just don't stay too long, the rains are getting much heavier than before.", 0));
							break;
					}
			}

		}

		/// <summary>
		/// Replaces the first White-campaign Pebbles conversation with custom lines, with variants
		/// for entering with the mark, for frolicking in the memory arrays, and for slugpups or
		/// stray creatures in the room.
		/// </summary>
		private static void PebblesOverride(On.SSOracleBehavior.PebblesConversation.orig_AddEvents orig, 
									SSOracleBehavior.PebblesConversation self)
		{
			orig.Invoke(self);

			if (CustomConversations.TryGet(self.owner.oracle.room.game, out var useCustom) && useCustom)

				if (self.id == Conversation.ID.Pebbles_White)
				{
					self.events = new System.Collections.Generic.List<Conversation.DialogueEvent>();
					// The two refusal lines go only to a player who already has the mark.
					// Otherwise the unbraced else adds the single "Finally" line, and everything
					// from the next line onward is added in both cases.
					if (self.owner.playerEnteredWithMark)
                    {
						self.events.Add(new Conversation.TextEvent(self, 0, "You already have my mark of communication, and my directions. I have nothing else to offer you.", 0));
						self.events.Add(new Conversation.TextEvent(self, 0, "Was I not clear? YOU, There is nothing here for you. LEAVE.", 0));
					}
                    else
						self.events.Add(new Conversation.TextEvent(self, 0, "... Finally.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "This is reaching you, isn't it?", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "Another beast on the floor of my chamber, though one not quite as interresting as the last it seems.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "Very well, I have not seen one of your kind near my facilities in a long time. Perhaps you are a messenger?", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "I haven't been paying close attention to the recordings of your journey from my overseers, though revisiting these logs seems to show you are were never carrying a message.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "Did you lose it along the way? Or perhaps...", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "you are just... a simple-minded rodent mistaking my chamber for shelter.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "In such case, I'm afraid I'm too busy to pay you much attention.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "However, I may be able to help you.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "There is an old path, likely to withstand the eons.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "Go west, down deep where the earth cracks and the world begins to melt and fade, then search your way deeper.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "If you're blindly waddling your way through life however, I would implore you to also go west.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "Past the towering chimney stacks and my perimeter wall, you will find a large expanse, a land of mud and sea always changing form.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "I do not know if you're searching for more of your kind, wealth, danger, or have ignorrantly waddled into my chamber looking for food...", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "...eventually you will find what you are looking for.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "That is all you need to know. I must resume my work, fellow cheese loaf.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "I'm sure my local group will be much more interrested in a strong creature like you.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "Speaking of, you may visit Looks to the Moon, the closest iterator from my location, before leaving this world behind.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "In return for my wisdom and knowledge, I ask you of you to through whatever means to forward a message to any you may find along the way.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "Please stop frollicking in my facility grounds.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "Best of luck to you on your journey, rabid creature. I must resume my work.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "Speaking of, on your way out please use the access shaft.", 0));
					
					// In a story session where the memory arrays were frolicked, everything built
					// above, the mark lines included, is discarded and replaced by this alternate
					// script.
					if (self.owner.oracle.room.game.IsStorySession && self.owner.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.memoryArraysFrolicked)
					{
						self.events = new System.Collections.Generic.List<Conversation.DialogueEvent>();
						self.events.Add(new Conversation.TextEvent(self, 0, "...", 0));
						self.events.Add(new Conversation.TextEvent(self, 0, "This is reaching you, isn't it?", 0));
						self.events.Add(new Conversation.TextEvent(self, 0, "Another beast on the floor of my chamber, one much duller than the last.", 0));
						self.events.Add(new Conversation.TextEvent(self, 0, "Very well, I have not seen one of your kind near my facilities in a long time. Perhaps you are a messenger?", 0));
						self.events.Add(new Conversation.TextEvent(self, 0, "I haven't been paying close attention to the recordings of your journey from my overseers, though revisiting these logs seems to show you are were never carrying a message.", 0));
						self.events.Add(new Conversation.TextEvent(self, 0, "Did you lose it along the way? Or perhaps...", 0));
						self.events.Add(new Conversation.TextEvent(self, 0, "you are just... mistaking my chamber for shelter.", 0));
						self.events.Add(new Conversation.TextEvent(self, 0, "In such case, I'm afraid I'm too busy to pay you much attention strong animal.", 0));
						self.events.Add(new Conversation.TextEvent(self, 0, "However, I may be able to help you with my knowledge.", 0));
						self.events.Add(new Conversation.TextEvent(self, 0, "There is an old path, likely to withstand the eons, where once the citizens of my city used to dance their silly rituals.", 0));
						self.events.Add(new Conversation.TextEvent(self, 0, "Go west, down deep where the earth cracks and the aging world begins to melt and fade, then search your way deeper.", 0));
						self.events.Add(new Conversation.TextEvent(self, 0, "If you're not interrested in leaving this world behind however, I would implore you to also go west.", 0));
						self.events.Add(new Conversation.TextEvent(self, 0, "Past the towering chimney stacks and my perimeter wall, you will find a large expanse, a land of mud and sea always changing form.", 0));
						self.events.Add(new Conversation.TextEvent(self, 0, "Whether you are searching for companions, wealth, danger, or have ignorrantly waddled into my chamber looking for food...", 0));
						self.events.Add(new Conversation.TextEvent(self, 0, "...eventually you will find what you are looking for. Whatever it is you desire.", 0));
						self.events.Add(new Conversation.TextEvent(self, 0, "Fellow cheese loaf, that is all you need to know.", 0));
						self.events.Add(new Conversation.TextEvent(self, 0, "I'm sure my local group will be much more interrested in a strange specimen like you.", 0));
						self.events.Add(new Conversation.TextEvent(self, 0, "Speaking of, you could visit one of them, just a short treck east of here, before leaving these facilities behind.", 0));
						self.events.Add(new Conversation.TextEvent(self, 0, "In return for my wisdom and knowledge, I ask you of you to through whatever means to forward a message to any you may find along the way.", 0));
						self.events.Add(new Conversation.TextEvent(self, 0, "Little ones. Please refrain from messing around in my memory conflux. I cannot afford any distractions, Thankyou.", 0));
						self.events.Add(new Conversation.TextEvent(self, 0, "Best of luck to you on your journey, I hope you find what you are looking for just as I am.", 0));
						self.events.Add(new Conversation.TextEvent(self, 0, "Sadly, it is time for you to leave and never return. I must resume my work, I hope you understand.", 0));
						self.events.Add(new Conversation.TextEvent(self, 0, "Speaking of, on your way out please use the access shaft.", 0));
					}

					// This line and the next are appended after whichever script was chosen, so
					// they follow either version.
					if (ModManager.MSC && self.owner.CheckSlugpupsInRoom())
						self.events.Add(new Conversation.TextEvent(self, 0, "... I don't offer multiple marks, so make sure to take your kids with you.", 0));

					// The line is added whenever the check returns any type other than
					// StandardGroundCreature.
					if (ModManager.MMF && self.owner.CheckStrayCreatureInRoom() != CreatureTemplate.Type.StandardGroundCreature)
						self.events.Add(new Conversation.TextEvent(self, 0, "... Make sure to not forget this thing with you. Hmmm, actually, it might prove as a good subject for... nevermind. Do as you will.", 0));

				}
		}

		/// <summary>
		/// Replaces the text of six echoes, each matched by its own conversation id. Each block
		/// rebuilds the event list, and any id not listed keeps the vanilla dialogue from orig.
		/// </summary>
		private static void GhostOverride(On.GhostConversation.orig_AddEvents orig, GhostConversation self)
		{
			orig.Invoke(self);

			// The flag is read from the game of the echo's room, so arena and story games each use
			// their own config.
			if (CustomConversations.TryGet(self.ghost.room.game, out var useCustom) && useCustom)
			{
				// The blocks are separate ifs, but a conversation has one id, so at most one of
				// them replaces the list.
				if (self.id == Conversation.ID.Ghost_CC)
				{
					self.events = new System.Collections.Generic.List<Conversation.DialogueEvent>();
					self.events.Add(new Conversation.TextEvent(self, 0, "Behold this empty husk of a land...", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "Populated only by storms, ruins and abominations. It wasn't always thus.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "I was once the Count of 2 living blocks, esteemed by my peers. I had progeny!", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "From within my vessel of flesh, I would perch upon this spot to observe the rising  cof the sun.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "Corporeal matters seem so distant now.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "Yet curious creatures like you remind me.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "Most have forgotten this place, but I remain.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "Perhaps I reminisce because I cannot go. Perhaps I cannot go because memory traps me here.", 0));
				}
				if (self.id == Conversation.ID.Ghost_SB)
				{
					self.events = new System.Collections.Generic.List<Conversation.DialogueEvent>();
					self.events.Add(new Conversation.TextEvent(self, 0, "A little beast!", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "But not as dim as the rest, perhaps? Though, on second glance...", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "So down into the depths you go as many others before you, curious of that endless drip drip drip, yet you follow too?", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "Creatures like you amuse me.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "Much like these tunnels and caves that amuse me so. The bones of forgotten civilizations, heaped like so many sticks.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "Did they dig too deep, or not deep enough?", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "Fools. We were right to drill straight through them!", 0));
				}
				if (self.id == Conversation.ID.Ghost_UW)
				{
					self.events = new System.Collections.Generic.List<Conversation.DialogueEvent>();
					self.events.Add(new Conversation.TextEvent(self, 0, "We can feel your presence, little creature.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "Your attunement has become... much closer to ours.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "The mark you recieved is an unimaginable gift.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "The struggle, the cycles...", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "It can all fade, like a morning mist beneath the glory of the sun.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "We found a way.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "We searched far enough.", 0));
				}
				if (self.id == Conversation.ID.Ghost_LF)
				{
					self.events = new System.Collections.Generic.List<Conversation.DialogueEvent>();
					self.events.Add(new Conversation.TextEvent(self, 0, "Strange...", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "Something still draws me here. Even after all this time.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "You would not know.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "You would not see.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "The weather is ever-changing, but the fields...", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "I do not need eyes to know that the grasses still sway gently in the winds.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "To have grasped at the boundless infinites of the cosmic void...", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "Yet here I am contemplating these same fields as I once did, talking to some sort of... rodent.", 0));
				}
				if (self.id == Conversation.ID.Ghost_SI)
				{
					self.events = new System.Collections.Generic.List<Conversation.DialogueEvent>();
					self.events.Add(new Conversation.TextEvent(self, 0, "Do you hear it, little one?", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "The buzzing in the air?", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "The endless chatter of a thousand thousand voices, long dead?", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "They are gone, and yet they speak. Neither here nor there.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "Does that seem familiar? Yes, it is quite amusing for a being in my predicament!", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "You are seeking a voice, but this is not the place, little one.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "I never found theirs.", 0));
				}
				if (self.id == Conversation.ID.Ghost_SH)
				{
					self.events = new System.Collections.Generic.List<Conversation.DialogueEvent>();
					self.events.Add(new Conversation.TextEvent(self, 0, "You have no name.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "I once had! I was embalmed, adorned, readied for the journey.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "So proud. There was jubilation! My name was sung, loud and clear.", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "Did they know? That I didn't quite leave, didn't quite stay?", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "Should I be ashamed? That I linger here, where my memories are kept ?", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "Should I be ashamed that I now envy your flesh prison?", 0));
					self.events.Add(new Conversation.TextEvent(self, 0, "My dear families, Do they still have a name?", 0));
				}
			}
		}
	}
}
