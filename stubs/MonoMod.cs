// Stand-in for MonoMod.Cil: an IL cursor over Harmony's CodeInstructions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Emit;
using HarmonyLib;

namespace MonoMod.Cil
{
	public enum MoveType { Before }

	public class ILContext
	{
		public delegate void Manipulator(ILContext il);

		/// <summary>
		/// This holds Harmony CodeInstructions, not the Mono.Cecil instructions that MonoMod's
		/// ILContext holds.
		/// </summary>
		public List<CodeInstruction> Instrs;
	}

	public class ILCursor
	{
		readonly ILContext context;
		public int Index;

		public ILCursor(ILContext context) { this.context = context; }

		// From Index, finds the next run of instructions that match in order and stands before it.
		public bool TryGotoNext(MoveType moveType, params Func<CodeInstruction, bool>[] predicates)
		{
			for (int i = Index; i + predicates.Length <= context.Instrs.Count; i++)
			{
				if (predicates.Select((match, k) => match(context.Instrs[i + k])).All(matched => matched))
				{
					Index = i;
					return true;
				}
			}
			return false;
		}

		public void RemoveRange(int count) => context.Instrs.RemoveRange(Index, count);

		public void EmitDelegate<T>(T callback) where T : Delegate => context.Instrs.Insert(Index++, CodeInstruction.CallClosure(callback));
	}

	public static class InstructionMatching
	{
		public static bool MatchLdarg(this CodeInstruction instruction, int index) => instruction.IsLdarg(index);
		public static bool MatchLdfld<T>(this CodeInstruction instruction, string name) => instruction.opcode == OpCodes.Ldfld && instruction.LoadsField(typeof(T).GetField(name));
		public static bool MatchLdsfld<T>(this CodeInstruction instruction, string name) => instruction.opcode == OpCodes.Ldsfld && instruction.LoadsField(typeof(T).GetField(name));
	}
}
