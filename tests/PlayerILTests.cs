// IL-hook jobs (JOBS.md 6, 7, 8, 19): the mod's manipulators run on small Cecil methods holding the
// instruction sequences they look for; the edits are checked and the kept delegates invoked.
using System;
using System.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;
using MonoMod.Cil;
using MoreSlugcats;
using RWCustom;
using SelraTor;
using UnityEngine;
using Xunit;

public class PlayerILTests
{
    /// <summary>
    /// xUnit makes a new instance of the test class for each test, so each test gets its own
    /// module. NewMethod adds one type named Target to it on each call.
    /// </summary>
    private readonly ModuleDefinition module = ModuleDefinition.CreateModule("ILTests", ModuleKind.Dll);

    /// <summary>
    /// Builds a public void instance method with the given parameter types and object-typed locals.
    /// Because it is an instance method, ldarg_0 is this and the parameters start at ldarg_1.
    /// </summary>
    private MethodDefinition NewMethod(int locals, params Type[] parameters)
    {
        var type = new TypeDefinition("T", "Target", Mono.Cecil.TypeAttributes.Public, module.TypeSystem.Object);
        module.Types.Add(type);
        var method = new MethodDefinition("M", Mono.Cecil.MethodAttributes.Public, module.TypeSystem.Void);
        type.Methods.Add(method);
        foreach (Type p in parameters) method.Parameters.Add(new ParameterDefinition(module.ImportReference(p)));
        for (int i = 0; i < locals; i++) method.Body.Variables.Add(new VariableDefinition(module.TypeSystem.Object));
        return method;
    }

    /// <summary>
    /// Imports a field of T found by name through reflection.
    /// </summary>
    private FieldReference Field<T>(string name) => module.ImportReference(typeof(T).GetField(name));

    /// <summary>
    /// Appends filler instructions that sit between the matched ones.
    /// </summary>
    private static void Nops(ILProcessor il, int count)
    {
        for (int i = 0; i < count; i++) il.Append(il.Create(OpCodes.Nop));
    }

    /// <summary>ThrowObject's shape: aerobic level, weapon check, two Saint checks, two weapon throw calls.</summary>
    private ILContext ThrowContext()
    {
        // Three locals and the parameters (int, bool) supply the ldloc_0, ldloc_2, ldarg_1 and
        // ldarg_2 that the hook loads for each throw call. The method is only matched and edited,
        // never run.
        MethodDefinition method = NewMethod(3, typeof(int), typeof(bool));
        ILProcessor il = method.Body.GetILProcessor();
        // The aerobic block: this, the constant 1, then a store into aerobicLevel.
        il.Append(il.Create(OpCodes.Ldarg_0));
        il.Append(il.Create(OpCodes.Ldc_R4, 1f));
        il.Append(il.Create(OpCodes.Stfld, Field<Player>("aerobicLevel")));
        WeaponCheck(il);
        // Two Saint checks, each comparing SlugCatClass with the Saint name and popping the
        // result.
        for (int i = 0; i < 2; i++)
        {
            il.Append(il.Create(OpCodes.Ldarg_0));
            il.Append(il.Create(OpCodes.Ldfld, Field<Player>("SlugCatClass")));
            il.Append(il.Create(OpCodes.Ldsfld, Field<MoreSlugcatsEnums.SlugcatStatsName>("Saint")));
            il.Append(il.Create(OpCodes.Ceq));
            il.Append(il.Create(OpCodes.Pop));
        }
        // Two throw blocks, each made of this, filler, a weapon check, more filler and a pop.
        for (int i = 0; i < 2; i++)
        {
            il.Append(il.Create(OpCodes.Ldarg_0));
            Nops(il, 3);
            WeaponCheck(il);
            Nops(il, 19);
            il.Append(il.Create(OpCodes.Pop));
        }
        il.Append(il.Create(OpCodes.Ret));
        return new ILContext(method);
    }

    /// <summary>
    /// Loads the grasp's grabbed object and casts it to Weapon.
    /// </summary>
    private void WeaponCheck(ILProcessor il)
    {
        il.Append(il.Create(OpCodes.Ldfld, Field<Creature.Grasp>("grabbed")));
        il.Append(il.Create(OpCodes.Isinst, module.ImportReference(typeof(Weapon))));
    }

    [Fact]
    public void ThrowHookReplacesAerobicSaintWeaponAndThrowCalls()
    {
        ILContext ctx = ThrowContext();
        ctx.Invoke(PlayerTweaks.PlayerThrowILHook);
        var instrs = ctx.Instrs;
        // The six delegates are, in order of creation, the aerobic value, the weapon check, two
        // Saint checks and two throw calls; the tests below index by this order.
        Assert.Equal(6, ctx.Delegates.Count);
        // The constant at index 1 becomes a Func<float> delegate, while the stfld after it stays
        // in place.
        Assert.IsType<Func<float>>(ctx.GetDelegate(instrs[1]));
        Assert.True(instrs[2].MatchStfld<Player>("aerobicLevel"));
        // The isinst in the first weapon check is replaced by a PhysicalObject test at index 4.
        Assert.IsType<Func<PhysicalObject, bool>>(ctx.GetDelegate(instrs[4]));
        Assert.Equal(OpCodes.Ldarg_0, instrs[5].OpCode);
        // Each Saint check collapses to ldarg_0, a Func<Player, bool> delegate and the original
        // pop, at indices 5 to 7 and 8 to 10.
        Assert.IsType<Func<Player, bool>>(ctx.GetDelegate(instrs[6]));
        Assert.Equal(OpCodes.Pop, instrs[7].OpCode);
        Assert.IsType<Func<Player, bool>>(ctx.GetDelegate(instrs[9]));
        // No cast, static field load or compare is left anywhere, including inside the throw
        // blocks.
        Assert.DoesNotContain(instrs, i => i.OpCode == OpCodes.Isinst || i.OpCode == OpCodes.Ldsfld || i.OpCode == OpCodes.Ceq);
        // Each throw call: the Player kept from before, then grasp, position, direction, eu and the delegate.
        for (int n = 0; n < 2; n++)
        {
            // Finds the instruction that emits delegate 4 or 5, then checks the five loads before
            // it and the pop after it.
            int call = instrs.IndexOf(instrs.First(i => ctx.GetDelegate(i) == ctx.Delegates[4 + n]));
            Assert.Equal(OpCodes.Ldarg_0, instrs[call - 5].OpCode);
            Assert.Equal(OpCodes.Ldarg_1, instrs[call - 4].OpCode);
            Assert.Equal(OpCodes.Ldloc_2, instrs[call - 3].OpCode);
            Assert.Equal(OpCodes.Ldloc_0, instrs[call - 2].OpCode);
            Assert.Equal(OpCodes.Ldarg_2, instrs[call - 1].OpCode);
            Assert.Equal(OpCodes.Pop, instrs[call + 1].OpCode);
        }
    }

    [Fact]
    public void ChadGourmandThrowSetsAerobicLevel()
    {
        ILContext ctx = ThrowContext();
        ctx.Invoke(PlayerTweaks.PlayerThrowILHook);
        // Delegate 0 gives the value stored into aerobicLevel: 0.9 with the option on and 1 with
        // it off.
        var aerobic = (Func<float>)ctx.Delegates[0];
        using (Host.Set(ModConfig.chadGourmand, true))
            Assert.Equal(0.9f, aerobic());
        using (Host.Set(ModConfig.chadGourmand, false))
            Assert.Equal(1f, aerobic());
    }

    [Fact]
    public void ViolentSaintThrowChecksGiveFalse()
    {
        ILContext ctx = ThrowContext();
        ctx.Invoke(PlayerTweaks.PlayerThrowILHook);
        // A player in a Saint game, for whom both checks report true when the option is off.
        Player saint = new Game(MoreSlugcatsEnums.SlugcatStatsName.Saint).Player();
        foreach (var isSaint in new[] { (Func<Player, bool>)ctx.Delegates[2], (Func<Player, bool>)ctx.Delegates[3] })
        {
            using (Host.Set(ModConfig.violentSaint, true))
                Assert.False(isSaint(saint));
            using (Host.Set(ModConfig.violentSaint, false))
                Assert.True(isSaint(saint));
        }
    }

    [Fact]
    public void EggYeetLetsFireEggTakeWeaponThrow()
    {
        ILContext ctx = ThrowContext();
        ctx.Invoke(PlayerTweaks.PlayerThrowILHook);
        var game = new Game();
        Player player = game.Player();
        var egg = new FireEgg(game.Item(), game.world);
        game.room.AddObject(egg);
        // The egg is grabbed into grasp 0, which the direct throw below uses.
        player.Grab(egg, 0, 0, Creature.Grasp.Shareability.CanOnlyShareWithNonExclusive, 0.5f, false, true);
        var isWeapon = (Func<PhysicalObject, bool>)ctx.Delegates[1];
        using (Host.Set(ModConfig.fireEggThrow, true))
        {
            Assert.True(isWeapon(egg));
            // Delegate 5 is the second throw call, invoked directly with grasp 0, position (30,
            // 40), direction (1, 0) and eu true.
            var normalThrow = (Action<Player, int, Vector2, IntVector2, bool>)ctx.Delegates[5];
            normalThrow(player, 0, new Vector2(30f, 40f), new IntVector2(1, 0), true);
            // The thrown egg must sit at the given position, move at 40 along x and 3 along y,
            // have an active counter of 1, credit the player and play the puffball throw sound.
            Assert.Equal(new Vector2(30f, 40f), egg.firstChunk.pos);
            Assert.Equal(40f, egg.firstChunk.vel.x, 3);
            Assert.Equal(3f, egg.firstChunk.vel.y, 3);
            Assert.Equal(1, egg.activeCounter);
            Assert.Same(player, egg.thrownBy);
            Assert.Contains(SoundID.Slugcat_Throw_Puffball, game.room.soundsPlayed);
        }
        using (Host.Set(ModConfig.fireEggThrow, false))
        {
            // With the option off, the egg is not a weapon, while a spear still is and the player
            // is not.
            Assert.False(isWeapon(egg));
            Assert.True(isWeapon(game.Spear()));
            Assert.False(isWeapon(player));
        }
    }

    [Fact]
    public void SlugCharismaForcesScavengerScaredFlagFalse()
    {
        // Two object locals make stloc_1 valid. The IL stores the constant true into local 1 and
        // is followed by a load of the scavAI field.
        MethodDefinition method = NewMethod(2);
        ILProcessor il = method.Body.GetILProcessor();
        il.Append(il.Create(OpCodes.Ldc_I4_1));
        il.Append(il.Create(OpCodes.Stloc_1));
        il.Append(il.Create(OpCodes.Ldarg_0));
        il.Append(il.Create(OpCodes.Ldfld, Field<ScavengerAI.CommunicationModule>("scavAI")));
        il.Append(il.Create(OpCodes.Ret));
        var ctx = new ILContext(method);
        ctx.Invoke(CreatureTweaks.ScavengerEvaluationILHook);
        // The delegate sits between the constant and the store, so the stored value passes through
        // it.
        Assert.Equal(OpCodes.Ldc_I4_1, ctx.Instrs[0].OpCode);
        var flag = Assert.IsType<Func<bool, bool>>(ctx.GetDelegate(ctx.Instrs[1]));
        Assert.Equal(OpCodes.Stloc_1, ctx.Instrs[2].OpCode);
        AssertForcedFalse(flag);
    }

    [Fact]
    public void SlugCharismaForcesScavengerArmedFlagFalse()
    {
        MethodDefinition method = NewMethod(1);
        ILProcessor il = method.Body.GetILProcessor();
        il.Append(il.Create(OpCodes.Ldloc_0));
        // An Artificer class comparison stored into local 0; the hook places its delegate after
        // ceq, at index 5.
        il.Append(il.Create(OpCodes.Isinst, module.ImportReference(typeof(Player))));
        il.Append(il.Create(OpCodes.Ldfld, Field<Player>("SlugCatClass")));
        il.Append(il.Create(OpCodes.Ldsfld, Field<MoreSlugcatsEnums.SlugcatStatsName>("Artificer")));
        il.Append(il.Create(OpCodes.Ceq));
        il.Append(il.Create(OpCodes.Stloc_0));
        var ctx = new ILContext(method);
        ctx.Invoke(CreatureTweaks.ScavengerRelationshipILHook);
        Assert.Equal(OpCodes.Ceq, ctx.Instrs[4].OpCode);
        var flag = Assert.IsType<Func<bool, bool>>(ctx.GetDelegate(ctx.Instrs[5]));
        Assert.Equal(OpCodes.Stloc_0, ctx.Instrs[6].OpCode);
        AssertForcedFalse(flag);
    }

    /// <summary>
    /// With monkRep on, the flag becomes false even for an input of true; with it off, the delegate
    /// passes its input through unchanged.
    /// </summary>
    private static void AssertForcedFalse(Func<bool, bool> flag)
    {
        using (Host.Set(ModConfig.monkRep, true))
            Assert.False(flag(true));
        using (Host.Set(ModConfig.monkRep, false))
        {
            Assert.True(flag(true));
            Assert.False(flag(false));
        }
    }
}
