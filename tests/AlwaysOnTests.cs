/*
 * Tests two hooks. An Inspector whose graphics start in region SL gets owner 1, and in SU gets -1,
 * unless ownerIterator was already set. An IL hook edits a warp-point method so the value cast to
 * Player is passed to a delegate that frees the spear on that player's back. Cil builds the small
 * method bodies that the hook runs against.
 */
using System;
using System.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;
using MonoMod.Cil;
using MoreSlugcats;
using SelraTor;
using Xunit;

/// <summary>Builds small Cecil method bodies for the IL hooks to edit.</summary>
public static class Cil
{
    public static readonly ModuleDefinition Module = ModuleDefinition.CreateModule("HookBodies", ModuleKind.Dll);

    public static MethodDefinition Method(int locals = 0)
    {
        // Each call adds a type with a fresh GUID-based name to the one shared module, so repeated
        // calls never clash.
        var type = new TypeDefinition("T", "B" + Guid.NewGuid().ToString("N"), TypeAttributes.Public | TypeAttributes.Class, Module.TypeSystem.Object);
        Module.Types.Add(type);
        var method = new MethodDefinition("M", MethodAttributes.Public, Module.TypeSystem.Void);
        type.Methods.Add(method);
        // Every local is object-typed. The warp-point test asks for 24 locals so that indices 21
        // and 23 exist.
        for (int i = 0; i < locals; i++) method.Body.Variables.Add(new VariableDefinition(Module.TypeSystem.Object));
        return method;
    }

    public static FieldReference Field<T>(string name) => Module.ImportReference(typeof(T).GetField(name));
    public static MethodReference Getter<T>(string name) => Module.ImportReference(typeof(T).GetProperty(name).GetMethod);
    public static TypeReference Type<T>() => Module.ImportReference(typeof(T));

    /// <summary>
    /// The manipulator edits the method body in place. The context is returned so a test can fetch
    /// the delegates the manipulator emitted.
    /// </summary>
    public static ILContext Run(MethodDefinition method, ILContext.Manipulator manipulator)
    {
        var ctx = new ILContext(method);
        ctx.Invoke(manipulator);
        return ctx;
    }
}

public class AlwaysOnTests
{
    [Theory]
    [InlineData("SL", 1)]
    [InlineData("SU", -1)]
    public void InspectorGetsMoonAsOwnerOnlyInShoreline(string region, int owner)
    {
        var game = new Game(region: region);
        var inspector = new Inspector(game.Creature(CreatureTemplate.Type.Scavenger), game.world);
        game.room.AddObject(inspector);
        inspector.InitiateGraphicsModule();
        Assert.Equal(owner, inspector.ownerIterator);
        Assert.NotNull(inspector.graphicsModule);
    }

    [Fact]
    public void InspectorKeepsAnOwnerAlreadyChosen()
    {
        var game = new Game(region: "SL");
        var inspector = new Inspector(game.Creature(CreatureTemplate.Type.Scavenger), game.world) { ownerIterator = 0 };
        game.room.AddObject(inspector);
        inspector.InitiateGraphicsModule();
        Assert.Equal(0, inspector.ownerIterator);
    }

    [Fact]
    public void WarpPointHookDropsAPlayersBackSpearAndIgnoresNonPlayers()
    {
        MethodDefinition method = Cil.Method(24);
        ILProcessor il = method.Body.GetILProcessor();
        // The body mimics the spot the hook searches for: local 21 is cast to Player and stored in
        // local 23.
        il.Emit(OpCodes.Ldloc_S, method.Body.Variables[21]);
        il.Emit(OpCodes.Isinst, Cil.Type<Player>());
        il.Emit(OpCodes.Stloc_S, method.Body.Variables[23]);
        il.Emit(OpCodes.Ret);
        ILContext ctx = Cil.Run(method, WorldTweaks.WarpPointUpdateILHook);

        var instrs = method.Body.Instructions;
        // After the hook runs, the original stloc stays at index 2. A load of local 23 and the
        // emitted delegate call sit just before the ret.
        Assert.Equal(OpCodes.Stloc_S, instrs[2].OpCode);
        Assert.True(instrs[3].MatchLdloc(23));
        Assert.NotNull(ctx.GetDelegate(instrs[4]));
        Assert.Equal(OpCodes.Ret, instrs[5].OpCode);

        var drop = (Action<Player>)ctx.GetDelegate(instrs[4]);
        var game = new Game();
        Player player = game.Player();
        player.spearOnBack ??= new Player.SpearOnBack(player);
        Spear spear = game.Spear();
        spear.mode = Weapon.Mode.OnBack;
        player.spearOnBack.spear = spear;
        // A null argument must pass without effect, because the cast gives null for anything that
        // is not a Player.
        drop(null);
        drop(player);
        Assert.Null(player.spearOnBack.spear);
        Assert.Equal(Weapon.Mode.Free, spear.mode);
    }
}
