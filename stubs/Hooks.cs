// Stand-in for the game's MonoMod hooks: On.* wraps a game method's own body in each subscribed hook,
// IL.Player.ThrowObject rewrites the running method through a Harmony transpiler.
using System;
using System.Collections.Generic;
using System.Linq;
using HarmonyLib;
using MonoMod.Cil;

namespace On
{
	/// <summary>
	/// MonoMod detours the game method itself; here each stub game method must pass its own body
	/// through its Call method, and Fold rebuilds the chain on every call.
	/// </summary>
	static class Chain
	{
		// The game method's own body is the innermost orig; each subscribed hook wraps the one before.
		public static O Fold<O, H>(O body, H hooks, Func<H, O, O> wrap) where H : Delegate
		{
			foreach (H hook in hooks?.GetInvocationList() ?? [])
				body = wrap(hook, body);
			return body;
		}
	}

	public static class RainWorld
	{
		public delegate void orig_OnModsInit(global::RainWorld self);
		public delegate void hook_OnModsInit(orig_OnModsInit orig, global::RainWorld self);
		public static event hook_OnModsInit OnModsInit;
		internal static void CallOnModsInit(global::RainWorld self, orig_OnModsInit body) => Chain.Fold(body, OnModsInit, (h, o) => s => h(o, s))(self);
	}

	public static class Player
	{
		public delegate void orig_Jump(global::Player self);
		public delegate void hook_Jump(orig_Jump orig, global::Player self);
		public static event hook_Jump Jump;
		internal static void CallJump(global::Player self, orig_Jump body) => Chain.Fold(body, Jump, (h, o) => s => h(o, s))(self);

		public delegate void orig_Die(global::Player self);
		public delegate void hook_Die(orig_Die orig, global::Player self);
		public static event hook_Die Die;
		internal static void CallDie(global::Player self, orig_Die body) => Chain.Fold(body, Die, (h, o) => s => h(o, s))(self);
	}

	public static class Lizard
	{
		public delegate void orig_ctor(global::Lizard self, AbstractCreature abstractCreature, World world);
		public delegate void hook_ctor(orig_ctor orig, global::Lizard self, AbstractCreature abstractCreature, World world);
		public static event hook_ctor ctor;
		internal static void CallCtor(global::Lizard self, AbstractCreature abstractCreature, World world, orig_ctor body) => Chain.Fold(body, ctor, (h, o) => (s, a, w) => h(o, s, a, w))(self, abstractCreature, world);
	}

	public static class Rock
	{
		public delegate bool orig_HitSomething(global::Rock self, SharedPhysics.CollisionResult result, bool eu);
		public delegate bool hook_HitSomething(orig_HitSomething orig, global::Rock self, SharedPhysics.CollisionResult result, bool eu);
		public static event hook_HitSomething HitSomething;
		internal static bool CallHitSomething(global::Rock self, SharedPhysics.CollisionResult result, bool eu, orig_HitSomething body) => Chain.Fold(body, HitSomething, (h, o) => (s, r, e) => h(o, s, r, e))(self, result, eu);
	}

	public static class GhostConversation
	{
		public delegate void orig_AddEvents(global::GhostConversation self);
		public delegate void hook_AddEvents(orig_AddEvents orig, global::GhostConversation self);
		public static event hook_AddEvents AddEvents;
		internal static void CallAddEvents(global::GhostConversation self, orig_AddEvents body) => Chain.Fold(body, AddEvents, (h, o) => s => h(o, s))(self);
	}

	public static class SSOracleBehavior
	{
		public static class PebblesConversation
		{
			public delegate void orig_AddEvents(global::SSOracleBehavior.PebblesConversation self);
			public delegate void hook_AddEvents(orig_AddEvents orig, global::SSOracleBehavior.PebblesConversation self);
			public static event hook_AddEvents AddEvents;
			internal static void CallAddEvents(global::SSOracleBehavior.PebblesConversation self, orig_AddEvents body) => Chain.Fold(body, AddEvents, (h, o) => s => h(o, s))(self);
		}
	}

	public static class SLOracleBehaviorHasMark
	{
		public static class MoonConversation
		{
			public delegate void orig_AddEvents(global::SLOracleBehaviorHasMark.MoonConversation self);
			public delegate void hook_AddEvents(orig_AddEvents orig, global::SLOracleBehaviorHasMark.MoonConversation self);
			public static event hook_AddEvents AddEvents;
			internal static void CallAddEvents(global::SLOracleBehaviorHasMark.MoonConversation self, orig_AddEvents body) => Chain.Fold(body, AddEvents, (h, o) => s => h(o, s))(self);
		}
	}
}

namespace IL
{
	public static class Player
	{
		static readonly List<ILContext.Manipulator> manipulators = [];

		// Each change re-patches Player.ThrowObject from its original IL with the manipulators now subscribed.
		public static event ILContext.Manipulator ThrowObject
		{
			add { manipulators.Add(value); Patch(); }
			remove { manipulators.Remove(value); Patch(); }
		}

		static void Patch()
		{
			var harmony = new Harmony("IL.Player.ThrowObject");
			harmony.UnpatchAll(harmony.Id);
			harmony.Patch(typeof(global::Player).GetMethod(nameof(ThrowObject)), transpiler: new HarmonyMethod(typeof(Player), nameof(Transpiler)));
		}

		/// <summary>
		/// Manipulators here edit a Harmony CodeInstruction list, unlike MonoMod, whose IL hooks
		/// edit the method body through Mono.Cecil.
		/// </summary>
		static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
		{
			var il = new ILContext { Instrs = instructions.ToList() };
			foreach (var manipulator in manipulators)
				manipulator(il);
			return il.Instrs;
		}
	}
}
